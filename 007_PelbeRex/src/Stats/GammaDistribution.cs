/*
 * Fits a gamma distribution to data with a closed-form approximation of the shape estimate and
 * returns it as a MathNet Gamma.
 */
using System;

using MathNet.Numerics.Distributions;

namespace PelbeRex.Stats
{
    public class GammaDistribution
    {
        public GammaDistribution()
        {

        }

        /// <summary>
        /// estimated gamma distribution
        /// note: uses third party library
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static Gamma Estimate(double[] x)
        {
            // s = ln(mean) − mean(ln x) sets the shape, the scale is mean/shape, and MathNet's
            // Gamma takes a rate, hence 1/scale. For x = {1, 2, 3}, s≈0.096, shape≈5.37 and
            // scale≈0.372.
            double shape = getShape(getS(x));
            double scale = getScale(x, shape);
            return new Gamma(shape, 1 / scale);
           
        }

        private static double getS(double[] x)
        {
            double g1 = 0;
            double g2 = 0;
            for (int i = 0; i < x.Length; i++)
            {
                g1 += x[i];
                // Every value must be positive for this logarithm to be finite.
                g2 += Math.Log(x[i]);
            }

            double f = Math.Log(g1 / x.Length);
            double s = g2 / x.Length;

            return f - s;
        }

        private static double getShape(double s)
        {
            return (3 - s + Math.Sqrt((Math.Pow(s - 3, 2) + 24 * s))) / (12 * s);
        }

        private static double getScale(double[] x, double k)
        {
            double localx = 0;
            for (int i = 0; i < x.Length; i++)
            {
                localx += x[i];
            }

            return localx * (1 / (k * x.Length));
        }
    }
}
