/*
 * Standard normal density c·exp(−t²/2) for every t, with no cutoff, so t=0 gives exactly c.
 */
using System;

namespace PelbeRex.Stats.KernelEstimator.KernelFunctions
{
    /// <summary>
    /// Gaussian Kernel.
    /// </summary>
    public class GaussianKernel : IKernel
    {
        static double c = 1 / Math.Sqrt(2 * Math.PI); //0.39894228040143270286 = 1/Math.Sqrt(2 * Math.PI); (=c)

        public double calc(double t)
        {
            return c * Math.Exp(-(t * t) / 2);
        }
    }

}
