/*
 * Weight 0.75(1−t²) inside the open interval (−1,1) and zero elsewhere, so t=0.5 gives 0.5625.
 */
using System;

namespace PelbeRex.Stats.KernelEstimator.KernelFunctions
{
    public class EpanechnikovKernel : IKernel
    {
        static double c = Math.Sqrt(5);

        public double calc(double t)
        {
            if(-1 < t && t < 1)
            {
                return 0.75 * (1 - t * t);
            }
            return 0;
        }
    }

}
