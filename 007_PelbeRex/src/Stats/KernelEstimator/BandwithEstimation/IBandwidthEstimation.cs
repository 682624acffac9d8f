namespace PelbeRex.Stats.KernelEstimator.BandwithEstimation
{
    /// <summary>
    /// Interface to force the implementation of a bandwidth estimator
    /// </summary>
    public interface IBandwidthEstimation
    {
        /// <summary>
        /// Returns a kernel bandwidth for the given data; estimators may assume the data is sorted.
        /// </summary>
        double estimate(double[] data);
    }
}
