namespace PelbeRex.Stats.KernelEstimator
{
    using Accord.Statistics.Distributions.Univariate;

    /// <summary>
    /// CDF estimator using the Accord framework.
    /// </summary>
    public class DensityEstimator_MKII
    {
        private Accord.Statistics.Distributions.IUnivariateDistribution dist;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">the model training data</param>
        /// <param name="bandwidth">the bandwidth to use</param>
        public DensityEstimator_MKII(double[] data, double bandwidth)
        {
            // The training data and bandwidth go straight to Accord's empirical distribution.
            dist = new EmpiricalDistribution(data, bandwidth);
        }
        public DensityEstimator_MKII(double[] data)
        {
            dist = new EmpiricalDistribution(data);
        }

        /// <summary>
        /// Get the PDF value for a specific value x
        /// </summary>
        /// <param name="x">Input value to test its estimated PDF value</param>
        /// <returns>PDF value estimated for the specific input value x</returns>
        public double density(double x)
        {
            // This delegates to Accord; the estimate is the library's kernel density, not the one
            // in DensityEstimator.
            return dist.ProbabilityFunction(x);
        }

        /// <summary>
        /// Gets the probability for a specific point x
        /// </summary>
        /// <param name="x">The input value for its probability estimation</param>
        /// <returns>the estimated probability for the specific value x</returns>
        public double getF(double x)
        {
            return dist.DistributionFunction(x);
        }

    }
}
