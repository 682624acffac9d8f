/*
 * Normalizes a quantity by multiplying it with a regression's prediction at rt, so the prediction
 * itself is the normalization factor. The regression is either passed in or rebuilt from a
 * length-prefixed string read from the stream. In both paths a MovingAverageLocalRegression gets
 * useGlobalExtrapolationOfValues switched on. doSerialize writes that same length prefix and
 * string, after the base class has written the Regression key.
 */
using System.IO;
using System.Linq;

namespace PelbeRex.Stats.Normalization.QuantityNormalization
{
    public class RegressionNormalization: AQuantityNormalization
    {
        ARegression regression;

        public RegressionNormalization(ARegression regression)
        {
            this.regression = regression;
            if (this.regression is MovingAverageLocalRegression)
            {
                ((MovingAverageLocalRegression)this.regression).useGlobalExtrapolationOfValues = true;
            }
        }

        internal RegressionNormalization(Stream stream)
            : base(stream)
        {
            int length = CachingFramework.BinaryConverter.readInt(stream);
            string str = CachingFramework.BinaryConverter.readString(stream, length);
            this.regression = ARegression.ParseRegression(str);
            if (this.regression is MovingAverageLocalRegression)
            {
                ((MovingAverageLocalRegression)this.regression).useGlobalExtrapolationOfValues = true;
            }
        }

        /// <summary>
        /// Returns the prediction directly, which equals doNormalize(x, rt) / x for any nonzero x.
        /// </summary>
        public override double getNormalizationFactor(double rt)
        {
            return regression.predict(rt);
        }

        protected override double doNormalize(double quantity, double rt)
        {
            return quantity * this.regression.predict(rt);
        }

        protected override byte[] doSerialize()
        {
            MemoryStream _result = new MemoryStream();
            byte[] regressionBytes = CachingFramework.BinaryConverter.toByte(regression.Serialize(false));
            // The prefix is the byte count of the encoded string, which the stream constructor
            // reads before the string.
            CachingFramework.BinaryConverter.write(_result, CachingFramework.BinaryConverter.toByte(regressionBytes.Length));
            CachingFramework.BinaryConverter.write(_result, regressionBytes);
            return _result.ToArray();
        }

        protected override AQuantityNormalization.SerializeKey getSerializeKey()
        {
            return AQuantityNormalization.SerializeKey.Regression;
        }
    }
}
