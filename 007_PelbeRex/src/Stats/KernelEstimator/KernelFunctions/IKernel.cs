/*
 * Kernel weight; DensityEstimator passes distances already divided by the bandwidth.
 */
namespace PelbeRex.Stats.KernelEstimator.KernelFunctions
{
    public interface IKernel
    {
        double calc(double t);
    }
}
