/*
 * Bandwidth (4σ⁵/(3n))^(1/5), the normal reference rule, where σ is the sample standard deviation
 * from Math.NET and n the sample count.
 */
using System;
using MathNet.Numerics.Statistics;

namespace PelbeRex.Stats.KernelEstimator.BandwithEstimation
{
    public class GaussianApproximation : IBandwidthEstimation
    {
        public double estimate(double[] data)
        {
            double n = data.Length;
            double sigma = MathNet.Numerics.Statistics.Statistics.StandardDeviation(data);

            //https://www.indiana.edu/~statmath/stat/all/nonparam/NPSM-Slides.pdf
            return Math.Pow((4 * Math.Pow(sigma, 5))/(3 * n), 0.2); 
        }
    }
}
