/*
 * Fits a normal distribution to a sample by its mean and standard deviation and uses it for
 * p-values and densities. calculatePValues fits on the null scores and returns the upper-tail
 * probability at each target. getDensity fits on the training values and evaluates the density at
 * each query point.
 */
using Accord.Statistics.Distributions.Univariate;
using MathNet.Numerics.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRex.Stats
{
    public class NormalDistributionPValueEstimator : APvalueEstimator
    {
        public override List<double> calculatePValues(List<double> nulls, List<double> targets)
        {
            NormalDistribution nd = getDistribution(nulls.ToArray());
            List<double> pvals = new List<double>(targets.Count);
            targets.ForEach(targetCScore =>
            {
                // Complementary distribution 1 - CDF: a target two standard deviations above the
                // null mean gets about 0.023.
                pvals.Add(nd.ComplementaryDistributionFunction(targetCScore));
            });
            return pvals;
        }

        public override double[] getDensity(double[] x, double[] trainingX)
        {
            NormalDistribution nd = getDistribution(trainingX);
            double[] density = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                density[i] = nd.ProbabilityDensityFunction(x[i]);
            }
            return density;
        }

        public override double[] getDensity(double[] x)
        {
            return getDensity(x, x);
        }

        public NormalDistribution getDistribution(double[] x)
        {
            //create Normal Distribution
            double meanFactor = MathNet.Numerics.Statistics.Statistics.Mean(x);
            // MathNet's StandardDeviation uses the N-1 normalizer and gives NaN for fewer than two
            // values.
            double stdDevFactor = MathNet.Numerics.Statistics.Statistics.StandardDeviation(x);
            NormalDistribution nd = null;
            try
            {
                nd = new NormalDistribution(meanFactor, stdDevFactor);

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            // When the constructor throws, the exception is only printed and null is returned, so
            // callers receive no distribution.
            return nd;
        }

        public override string getName()
        {
            return "Normal Distribution Estimator";
        }
    }
}
