/*
 * Turns a sample of null scores into right-tail p-values, and a training sample into density
 * values, using a composite kernel density estimator. Both paths build the estimator through
 * getDistribution. Its bandwidth is the Gaussian-approximation estimate scaled by the correction
 * factor and by a fixed 4. Building p-values leaves outlier correction off, while building
 * densities turns it on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRex.Stats
{
    public class KernelPValueEstimator : APvalueEstimator
    {
        /// <summary>
        /// Multiplier on the estimated bandwidth; 1 keeps the estimate apart from the fixed factor
        /// of 4 applied in getDistribution.
        /// </summary>
        private double bandwidthCorrection = 1;

        public KernelPValueEstimator() { }

        public KernelPValueEstimator(double bandwidthCorrection = 1)
        {
            this.bandwidthCorrection = bandwidthCorrection;
        }
        public override List<double> calculatePValues(List<double> nulls, List<double> targets)
        {
            double[] nullArray = new double[nulls.Count];
            // BlockCopy counts in bytes, so the length is the element count times sizeof(double),
            // which moves every null score.
            Buffer.BlockCopy(nulls.ToArray(), 0, nullArray, 0, nullArray.Length * sizeof(double));
            KernelEstimator.DensityEstimator_Composite kD = getDistribution(nullArray);
            List<double> pvals = new List<double>(targets.Count);
            targets.ForEach(targetCScore =>
            {
                // The p-value is the estimated probability of a null score above the target, so
                // higher targets get smaller p-values.
                pvals.Add(kD.ComplementaryDistributionFunction(targetCScore));
            });
            return pvals;
        }

        public override double[] getDensity(double[] x, double[] trainingX)
        {
            KernelEstimator.DensityEstimator_Composite kD = getDistribution(trainingX, true);
           

            double[] density = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                density[i] = kD.density(x[i]);
            }
            return density;
        }

        public override double[] getDensity(double[] x)
        {
            return getDensity(x, x);
        }

        public KernelEstimator.DensityEstimator_Composite getDistribution(double[] x, bool doOutlierCorrection = false)
        {
            KernelEstimator.BandwithEstimation.GaussianApproximation bwEstimator = new KernelEstimator.BandwithEstimation.GaussianApproximation();
            // Example: an estimate of 0.5 with correction 1 gives a bandwidth of 0.5 * 1 * 4 =
            // 2.0.
            double bandwidth = bwEstimator.estimate(x) * bandwidthCorrection * 4;
            return new KernelEstimator.DensityEstimator_Composite(x, bandwidth, doOutlierCorrection);
        }

        public override string getName()
        {
            return "Kernel Density Estimator";
        }
    }
}
