/*
 * Base for normalizations that turn a quantity at a given rt into a normalized value; subclasses
 * supply doNormalize, their own payload bytes and a SerializeKey. Serialize writes the key as an
 * int followed by the subclass payload. ParseNormalization reads that int back and hands the rest
 * of the stream to the matching subclass's stream constructor, so each subclass must read exactly
 * what its doSerialize wrote.
 */
using CachingFramework;
using System;
using System.IO;
using System.Linq;

namespace PelbeRex.Stats.Normalization.QuantityNormalization
{
    public abstract class AQuantityNormalization
    {
        public enum SerializeKey     
        {
            Regression,
            Standard
        }

        protected AQuantityNormalization()
        {

        }
        protected AQuantityNormalization(Stream stream)
        {

        }

        protected abstract double doNormalize(double quantity, double rt);

        public double Normalize(double quantity, double rt)
        {
            // Results below 1 are raised to 1.
            return Math.Max(doNormalize(quantity, rt),1);
        }

        public static AQuantityNormalization ParseNormalization(byte[] buffer)
        {
            MemoryStream ms = new MemoryStream(buffer);
            SerializeKey key = (SerializeKey) BinaryConverter.readInt(ms);
            // A key that matches neither case leaves this null, and null is returned.
            AQuantityNormalization n = null;
            if (key == SerializeKey.Regression)
            {
                n = new RegressionNormalization(ms);
            }
            else if (key == SerializeKey.Standard)
            {
                n = new StandardNormalization(ms);
            }
            ms.Close();

            return n;
        }

		public virtual double getNormalizationFactor(double rt){
			double x = 1e5; //the normalized value doesn't matter because it gets normalized out
			double v = doNormalize(x,rt);
			return  v / x ;
		} 
		
        protected abstract byte[] doSerialize();

        public byte[] Serialize()
        {
            MemoryStream ms = new MemoryStream();
            BinaryConverter.write(ms, BinaryConverter.toByte((int)this.getSerializeKey()));
            BinaryConverter.write(ms, this.doSerialize());
            return ms.ToArray();
        }
        protected abstract SerializeKey getSerializeKey();

    }
}
