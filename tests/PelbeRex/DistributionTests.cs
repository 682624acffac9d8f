/*
 * Checks the library's distribution, estimation and mixture types against values worked out by
 * hand. The areas covered are normal fits from plain, weighted and float samples, population
 * moments, streaming summaries and an interquartile range, a one-sample t-test, a gamma fit,
 * binomial coefficients, kernel densities with their cumulative values and bandwidth rules, and a
 * two-component Gaussian mixture. Random inputs come from seeded generators, so every expected
 * value is fixed. The mixture test reads its fitted components by reflection because they sit in a
 * private field.
 */
using System;
using System.Linq;
using System.Reflection;
using MathNet.Numerics.Distributions;
using PelbeRex;
using PelbeRex.Stats;
using PelbeRex.Stats.KernelEstimator;
using PelbeRex.Stats.KernelEstimator.BandwithEstimation;
using PelbeRex.Stats.KernelEstimator.KernelFunctions;
using PelbeRex.Stats.Testing.StudentT;
using Xunit;

namespace Tests.PelbeRex
{
    public class DistributionTests
    {
        /// <summary>
        /// Mean 40 / 8 = 5; squared deviations 9, 1, 1, 1, 0, 0, 4, 16 sum to 32, so the sample
        /// variance is 32 / 7 and the population variance is 4.
        /// </summary>
        private static readonly double[] Sample = { 2, 4, 4, 4, 5, 5, 7, 9 };

        [Fact]
        public void NormalDistributionFitsMeanAndSampleSigmaAndGivesNormalProbabilities()
        {
            BasicNormalDistribution dist = new BasicNormalDistribution(Sample);
            // The divisor is n - 1 = 7, not 8, so the fit is expected to give the sample standard
            // deviation.
            double sigma = Math.Sqrt(32.0 / 7);

            Assert.Equal(5, dist.getMu(), 1e-9);
            Assert.Equal(sigma, dist.getSigma(), 1e-6);
            // P is the cumulative probability, which is exactly one half at the mean.
            Assert.Equal(0.5, dist.P(5), 1e-7);
            // 1.96 standard deviations above the mean gives the standard normal cumulative value
            // 0.9750021.
            Assert.Equal(0.9750021, dist.P(5 + 1.96 * dist.getSigma()), 1e-6);
            // getDensity over two bounds is the probability between them; within one sigma of the
            // mean that is 0.6826895.
            Assert.Equal(0.6826895, dist.getDensity(5 - dist.getSigma(), 5 + dist.getSigma()), 1e-6);
            // f is the density, whose peak at the mean is 1 / (sigma sqrt(2 pi)).
            Assert.Equal(1 / (dist.getSigma() * Math.Sqrt(2 * Math.PI)), dist.f(5), 1e-12);
        }

        [Theory]
        [InlineData("weighted")]
        [InlineData("floats")]
        public void NormalDistributionReadsWeightedTablesAndLongFloatArrays(string kind)
        {
            // Weights 1, 3, 2, 1, 1 repeat the sample above; 1..50 has mean 25.5 and variance 50 * 51 / 12.
            BasicNormalDistribution dist = kind == "weighted"
                ? new BasicNormalDistribution(new double[,] { { 2, 4, 5, 7, 9 }, { 1, 3, 2, 1, 1 } })
                : new BasicNormalDistribution(Enumerable.Range(1, 50).Select(i => (float)i).ToArray());

            Assert.Equal(kind == "weighted" ? 5 : 25.5, dist.getMu(), 1e-9);
            // sqrt(32 / 7) means the divisor is the total weight minus one (8 - 1), not the number
            // of table columns minus one (5 - 1).
            Assert.Equal(kind == "weighted" ? Math.Sqrt(32.0 / 7) : Math.Sqrt(212.5), dist.getSigma(), 1e-5);
        }

        [Fact]
        public void ExtendedNormalDistributionGivesPopulationMoments()
        {
            // {1, 2, 3, 10}: deviations -3, -2, -1, 6; m2 = 12.5, m3 = 45, m4 = 348.5.
            ExtendedNormalDistribution dist = new ExtendedNormalDistribution(new double[] { 1, 2, 3, 10 });

            // 50 / 4 = 12.5 uses the divisor n, unlike the n - 1 of BasicNormalDistribution.
            Assert.Equal(Math.Sqrt(12.5), dist.getSigma(), 1e-9);
            // Skewness is m3 / m2^1.5, here 45 / 44.19, about 1.018.
            Assert.Equal(45 / Math.Pow(12.5, 1.5), dist.getSkewness(), 1e-9);
            // Kurtosis is m4 / m2² = 2.2304 with no 3 subtracted.
            Assert.Equal(348.5 / (12.5 * 12.5), dist.getKurtosis(), 1e-9);
        }

        [Fact]
        public void OnlineSummariesMatchTheWholeSample()
        {
            // The online summary takes values one at a time and must match the whole-sample
            // figures.
            OnlineNormalDistribution online = new OnlineNormalDistribution();
            foreach (double v in Sample)
                online.AddValue(v);
            Assert.Equal(5, online.Mean, 1e-12);
            // The running sigma also uses the n - 1 divisor.
            Assert.Equal(Math.Sqrt(32.0 / 7), online.Sigma, 1e-12);
            Assert.Equal(2, online.Min);
            Assert.Equal(9, online.Max);
            Assert.Equal(8, online.N);
            // The sum 2 + 4 + 4 + 4 + 5 + 5 + 7 + 9 = 40 is exposed as an unsigned long.
            Assert.Equal(40UL, online.Total);

            OnlineIQRCalculator iqr = new OnlineIQRCalculator();
            // The expected median and IQR are those of 1..9 alone, so the NaN and the infinity
            // must leave them unchanged.
            foreach (double v in new[] { 9, 1, 8, 2, 7, 3, 6, 4, 5, double.NaN, double.PositiveInfinity })
                iqr.AddValue(v);
            // 1..9: quartiles 3 and 7.
            Assert.Equal(4, iqr.IQR, 1e-12);
            Assert.Equal(5, iqr.Median, 1e-12);
        }

        [Fact]
        public void OneSampleTTestAgainstZero()
        {
            // Ref arguments must be definitely assigned in C#, so all four start at 0 and are
            // overwritten by the call.
            double mean = 0, sigma = 0, t = 0, p = 0;
            new StudentTTest().processOneSampleTtest(new[] { 1.1, 0.9, 1.3, 0.7, 1.0 }, ref mean, ref sigma, ref t, ref p);

            // Mean 1, s = sqrt(0.05), t = 1 / (s / sqrt 5) = 10; closed-form t CDF for 4 degrees of freedom.
            double u = 10 / Math.Sqrt(1 + 100 / 4.0);
            // For 4 degrees of freedom, F(t) = 1/2 + (3/8) u (1 - t² / (12 (1 + t²/4))), so this
            // is the two-sided p-value 2 (1 - F(10)), about 0.00056.
            double expected = 2 * (0.5 - 0.375 * u * (1 - 100 / (12 * (1 + 100 / 4.0))));
            Assert.Equal(1, mean, 1e-12);
            Assert.Equal(10, t, 1e-5);
            Assert.Equal(expected, p, 1e-7);
        }

        [Fact]
        public void GammaEstimateRecoversShapeAndKeepsTheMean()
        {
            // MathNet's Gamma takes shape and rate, so the draws have shape 2 and mean 2 / (1/3) =
            // 6; seed 7 and 20000 draws keep the estimate close.
            double[] x = Gamma.Samples(new Random(7), 2, 1.0 / 3).Take(20000).ToArray();
            Gamma fit = GammaDistribution.Estimate(x);

            // Shape divided by rate equals the sample average to 1e-9, so the fit matches the
            // first moment exactly while the shape is only approximate.
            Assert.Equal(x.Average(), fit.Shape / fit.Rate, 1e-9);
            Assert.Equal(2, fit.Shape, 0.1);
            Assert.Equal(6, fit.Mean, 0.15);
        }

        [Fact]
        public void BinomialMatrixGivesCoefficientsInsideAndBeyondItsTable()
        {
            // The table is built up to 10, so C(20, 10) = 184756 must come from outside it.
            BinomialMatrix binomial = new BinomialMatrix(10);
            Assert.Equal(10, binomial.Binomial(5, 2), 1e-9);
            // C(n, 0) is 1 for any n.
            Assert.Equal(1, binomial.Binomial(9, 0), 1e-9);
            Assert.Equal(184756, binomial.Binomial(20, 10), 1e-6);
        }

        [Theory]
        // Data 0..4 at x = 2: the uniform kernel counts 3 points within 1.5 (3 * 0.5 / (5 * 1.5));
        // Epanechnikov with h = 2 weighs t = ±0.5, 0 (the ends fall on the open edge);
        // the Gaussian with h = 2 sums phi(±1), phi(±0.5), phi(0).
        [InlineData("uniform", 1.5, 0.2)]
        [InlineData("epanechnikov", 2, 0.1875)]
        [InlineData("gaussian", 2, 0.15870144)]
        public void DensityEstimatorWeighsPointsWithinTheBandwidthByItsKernel(string kernel, double h, double expected)
        {
            // The cast gives the chained conditional a common IKernel type.
            IKernel k = kernel == "uniform" ? new UniformKernel() : kernel == "epanechnikov" ? (IKernel)new EpanechnikovKernel() : new GaussianKernel();
            // The data are unsorted, so the estimate must not depend on their order; each case
            // divides its kernel sum by n h, e.g. 1.875 / (5 * 2) = 0.1875 and 1.58701 / 10 =
            // 0.158701.
            Assert.Equal(expected, new DensityEstimator(k, new double[] { 4, 0, 3, 1, 2 }, h).density(2), 1e-7);
        }

        [Fact]
        public void DensityEstimatorCumulatesByTheTrapezoidRule()
        {
            // Uniform kernel, h = 1 on {0, 1, 2}: densities 1/3, 1/2, 1/3.
            DensityEstimator dist = new DensityEstimator(new UniformKernel(), new double[] { 0, 1, 2 }, 1);
            // The densities count points on the edge of the window; trapezoid from 0 to 1 gives
            // (1/3 + 1/2) / 2 = 5/12.
            Assert.Equal(5.0 / 12, dist.getF(1), 1e-12);
            // 5/24 is half of F(1), so the cumulative at 0.5 is interpolated between the values at
            // the data points 0 and 1, not integrated from the density 1/3 at 0.5, which would
            // give 1/6.
            Assert.Equal(5.0 / 24, dist.getF(0.5), 1e-12);
        }

        [Fact]
        public void BandwidthEstimatorsFollowTheirRules()
        {
            // Deviations 4, 1, 0, 1, 4 sum to 10; divided by n - 1 = 4 this gives the sample
            // variance 2.5.
            double[] data = { 1, 2, 3, 4, 5 };
            // Silverman's rule (4/3)^(1/5) sigma n^(-1/5) with the sample sigma sqrt(2.5).
            Assert.Equal(Math.Pow(4.0 / 3, 0.2) * Math.Sqrt(2.5) * Math.Pow(5, -0.2), new GaussianApproximation().estimate(data), 1e-12);
            // Mean gap 1 scaled by 200 / 100.
            Assert.Equal(2, new SimpleBandWidthEstimator().estimate(Enumerable.Range(0, 200).Select(i => (double)i).ToArray()), 1e-12);
        }

        [Fact]
        public void GaussMixtureSeparatesTwoPeaks()
        {
            // Histogram on 0..24 with two equal peaks at 6 and 17, sigma 1.5.
            float[,] data = new float[2, 25];
            // Dividing by 4.5 = 2 * 1.5² makes each peak a Gaussian with sigma 1.5 on the grid
            // 0..24.
            for (int i = 0; i < 25; i++)
            {
                data[0, i] = i;
                data[1, i] = (float)(1000 * (Math.Exp(-(i - 6) * (i - 6) / 4.5) + Math.Exp(-(i - 17) * (i - 17) / 4.5)));
            }
            // Two components are requested for the two peaks.
            GaussMixtureModel gmm = new GaussMixtureModel(data, 2);
            // The components are filled only by train, so it must run before they are read.
            gmm.train();

            // The fitted components are kept private; read them as the only result there is.
            BasicNormalDistribution[] parts = (BasicNormalDistribution[])typeof(GaussMixtureModel)
                .GetField("componentModels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gmm);
            // The lower-mean component is expected first in the array.
            Assert.Equal(6, parts[0].getMu(), 0.1);
            Assert.Equal(17, parts[1].getMu(), 0.1);
            Assert.Equal(1.5, parts[0].getSigma(), 0.1);
            Assert.Equal(1.5, parts[1].getSigma(), 0.1);
            // On this data, asking for three components or passing a one-element int array must
            // make the constructor throw ArgumentException.
            Assert.Throws<ArgumentException>(() => new GaussMixtureModel(data, 3));
            Assert.Throws<ArgumentException>(() => new GaussMixtureModel(data, new[] { 6 }));
        }
    }
}
