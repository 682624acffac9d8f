/*
 * Moves a quantity from one run's distribution onto a global one. It takes the quantity's distance
 * from runMedian in units of runStdv and re-expresses that distance with globalStdv around
 * globalMedian. The four doubles are serialized in the order runMedian, runStdv, globalMedian,
 * globalStdv, and the stream constructor reads them back in that same order.
 */
using System.IO;
using System.Linq;

namespace PelbeRex.Stats.Normalization.QuantityNormalization
{
    /// <summary>
    /// This is a standardization technique that determines a norm value by its z score
    /// and extracts that z score off.
    /// </summary>
    public class StandardNormalization : AQuantityNormalization
    {
        double runMedian;
        double runStdv;
        double globalMedian;
        double globalStdv;
        public StandardNormalization(double runMedian, double runStdv, double globalMedian, double globalStdv)
        {
            this.runMedian = runMedian;
            this.runStdv = runStdv;
            this.globalMedian = globalMedian;
            this.globalStdv = globalStdv;
        }

        internal StandardNormalization(Stream stream)
            : base(stream)
        {
            this.runMedian = CachingFramework.BinaryConverter.readDouble(stream);
            this.runStdv = CachingFramework.BinaryConverter.readDouble(stream);
            this.globalMedian = CachingFramework.BinaryConverter.readDouble(stream);
            this.globalStdv = CachingFramework.BinaryConverter.readDouble(stream);
        }

        protected override double doNormalize(double quant, double rt)
        {
            // With runMedian 100, runStdv 20, globalMedian 500 and globalStdv 50, a quantity of
            // 140 is 2 units above and gives 600. A runStdv of zero yields infinity, or NaN when
            // quant equals runMedian.
            return ((quant - runMedian) / runStdv) * globalStdv + globalMedian;
        }

        protected override byte[] doSerialize()
        {
            MemoryStream _result = new MemoryStream();
            CachingFramework.BinaryConverter.write(_result, CachingFramework.BinaryConverter.toByte(runMedian));
            CachingFramework.BinaryConverter.write(_result, CachingFramework.BinaryConverter.toByte(runStdv));
            CachingFramework.BinaryConverter.write(_result, CachingFramework.BinaryConverter.toByte(globalMedian));
            CachingFramework.BinaryConverter.write(_result, CachingFramework.BinaryConverter.toByte(globalStdv));
            return _result.ToArray();
        }

        protected override AQuantityNormalization.SerializeKey getSerializeKey()
        {
            return AQuantityNormalization.SerializeKey.Standard;
        }
    }
}
