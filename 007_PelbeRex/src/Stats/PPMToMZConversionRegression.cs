/*
 * Converts a tolerance in parts per million, predicted from m/z by the wrapped regression, into an
 * absolute m/z width: ppm · mz / 10⁶. For example, 5 ppm at m/z 1000 gives 0.005. Reverting is not
 * supported, and the wrapped regression can be replaced through PPMRegression.
 */
using System;

namespace PelbeRex.Stats
{
    [Serializable]
    public class PPMToMZConversionRegression : IRegression
    {
        private IRegression ppmRegression;

        public PPMToMZConversionRegression(IRegression ppmRegression)
        {
            this.ppmRegression = ppmRegression;
        }

        public double predict(double mz)
        {
            return ppmRegression.predict(mz) * mz / 1000000;
        }

        public double revert(double y)
        {
            throw new NotSupportedException();
        }

        public IRegression PPMRegression
        {
            get
            {
                return ppmRegression;
            }
            set
            {
                ppmRegression = value;
            }
        }
    }
}
