/*
 * Computes p-values and densities in the same way as the composite kernel estimator, but with the
 * MKII kernel density estimator. Each p-value is one minus the estimator's getF value at the
 * target. The bandwidth is the Gaussian-approximation estimate times the correction alone, with no
 * extra factor and no outlier correction on either path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRex.Stats
{
    public class KernelPValueEstimator_Old : APvalueEstimator
    {
        private double bandwidthCorrection = 1;

        public KernelPValueEstimator_Old() { }

        public KernelPValueEstimator_Old(double bandwidthCorrection = 1)
        {
            this.bandwidthCorrection = bandwidthCorrection;
        }
        public override List<double> calculatePValues(List<double> nulls, List<double> targets)
        {
            double[] nullArray = new double[nulls.Count];
            // BlockCopy needs a byte count, nullArray.Length * sizeof(double), to move every
            // score.
            Buffer.BlockCopy(nulls.ToArray(), 0, nullArray, 0, nullArray.Length * sizeof(double));
            KernelEstimator.DensityEstimator_MKII kD = getDistribution(nullArray);
            List<double> pvals = new List<double>(targets.Count);
            targets.ForEach(targetCScore =>
            {
                // The complement 1 - getF(target) serves as the right-tail p-value for the target
                // score.
                pvals.Add(1 - kD.getF(targetCScore));
            });
            return pvals;
        }

        public override double[] getDensity(double[] x, double[] trainingX)
        {
            KernelEstimator.DensityEstimator_MKII kD = getDistribution(trainingX);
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

        public KernelEstimator.DensityEstimator_MKII getDistribution(double[] x)
        {
            KernelEstimator.BandwithEstimation.GaussianApproximation bwEstimator = new KernelEstimator.BandwithEstimation.GaussianApproximation();
            // Example: an estimate of 0.5 with correction 2 gives a bandwidth of 1.0, a quarter of
            // what KernelPValueEstimator would use for the same inputs.
            double bandwidth = bwEstimator.estimate(x) * bandwidthCorrection;
            return new KernelEstimator.DensityEstimator_MKII(x, bandwidth);
        }

        public override string getName()
        {
            return "Kernel density estimator";
        }
    }
}
