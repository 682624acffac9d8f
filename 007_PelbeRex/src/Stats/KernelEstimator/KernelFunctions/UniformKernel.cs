/*
 * Returns 0.5 for every t; DensityEstimator only calls it for |t| ≤ 1.
 */
using PelbeRex.Stats.KernelEstimator.KernelFunctions;

namespace PelbeRex.Stats.KernelEstimator.KernelFunctions
{
    public class UniformKernel : IKernel
    {
        public double calc(double t)
        {
            return 0.5;
        }
    }

}
