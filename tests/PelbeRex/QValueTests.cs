/*
 * Checks q-value, p-value and posterior error estimates against hand-worked and simulated cases.
 * The cases are normal-null p-values, the null count from a fixed lambda, shared ranks for ties,
 * the running-minimum step, kernel p-values and densities, PEP behaviour on simulated targets, and
 * the decoy-ratio FDR. Scores lists decoys before targets, and the result arrays are indexed in
 * target order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.Distributions;
using PelbeRex.Stats;
using Xunit;

namespace Tests.PelbeRex
{
    public class QValueTests
    {
        /// <summary>
        /// Decoys come first, then targets, each tagged with its classification.
        /// </summary>
        private static List<Observation> Scores(IEnumerable<double> decoys, IEnumerable<double> targets)
        {
            return decoys.Select(s => new Observation(s, Classification.Decoy))
                .Concat(targets.Select(s => new Observation(s, Classification.NoDecoy))).ToList();
        }

        [Fact]
        public void QValuesFromANormalNullFollowStoreysRule()
        {
            // Decoys {-1, 0, 1}: mean 0, sample sd 1, so the upper-tail p-values are known normal values.
            FDRResult result = QValue.calcQValuesFromNull(Scores(new double[] { -1, 0, 1 }, new[] { 0, 1.96, 1 }));

            // These are the upper-tail values 1 - Phi(score) for scores 0, 1.96 and 1.
            double[] p = { 0.5, 0.0249979, 0.1586553 };
            Near.Equal(p, result.pValues, 1e-6);
            // One of three p-values >= 0.4: null count 3 * (1/3) / 0.6; ranks by falling score 3, 1, 2.
            double c = 3 * (1.0 / 3) / 0.6;
            Near.Equal(new[] { c * p[0] / 3, c * p[1] / 1, c * p[2] / 2 }, result.qValues, 1e-6);
            Assert.Equal(1, result.numFalse);
            Assert.Equal(2, result.numTrue);
        }

        [Fact]
        public void TiedScoresShareTheirRankAndQValuesNeverFallAsTheScoreDrops()
        {
            // Two of four p-values >= 0.4: null count 4 * 0.5 / 0.6; the tied pair gets rank 2.
            FDRResult ties = QValue.calcQvaluesFromPvalues(new List<double> { 0.01, 0.01, 0.5, 0.8 }, new List<double> { 5, 5, 2, 1 }, 0.4);
            // The p-values 0.5 and 0.8 reach 0.4, so c = 4 * 0.5 / 0.6 = 3.33.
            double c = 4 * 0.5 / 0.6;
            Near.Equal(new[] { c * 0.01 / 2, c * 0.01 / 2, c * 0.5 / 3, c * 0.8 / 4 }, ties.qValues, 1e-9);

            // Raw q 0.18 at the top score exceeds 0.1 at the next one and is lowered to it.
            FDRResult monotone = QValue.calcQvaluesFromPvalues(new List<double> { 0.09, 0.1, 0.9 }, new List<double> { 3, 2, 1 }, 0.5);
            Near.Equal(new[] { 0.1, 0.1, 0.6 }, monotone.qValues, 1e-9);
        }

        [Theory]
        [InlineData(30, 0.4, 50)]
        [InlineData(100, 0.4, 100)]
        [InlineData(30, 1.0, 0)]
        public void NullCountScalesTheShareAboveLambda(int above, double lambda, double expected)
        {
            // "above" copies of 0.99 followed by 0.01 for the rest, 100 values in all.
            List<double> p = Enumerable.Repeat(0.99, above).Concat(Enumerable.Repeat(0.01, 100 - above)).ToList();
            // 30 above 0.4 gives 100 * 0.3 / 0.6 = 50; all 100 above would give 166.7 but is
            // expected as 100, the total count; at lambda 1 none reach it and 0 is expected.
            Assert.Equal(expected, QValue.estimateNullCountUsingFixedLambda(p, lambda), 9);
        }

        [Fact]
        public void PepIsNearZeroFarAboveTheDecoysAndNearOneAmongThem()
        {
            Random random = new Random(3);
            // 500 standard-normal decoys; the first 500 targets share that null and the next 500
            // sit at mean 6.
            double[] decoys = Normal.Samples(random, 0, 1).Take(500).ToArray();
            double[] targets = Normal.Samples(random, 0, 1).Take(500).Concat(Normal.Samples(random, 6, 1).Take(500)).ToArray();

            FDRResult result = QValue.calcQValuesFromNull(Scores(decoys, targets), 0.4, new KernelPValueEstimator(), true);

            // Target indices in order of rising score.
            int[] byScore = Enumerable.Range(0, targets.Length).OrderBy(i => targets[i]).ToArray();
            Assert.All(result.pep, v => Assert.InRange(v, 0, 1));
            for (int i = 1; i < byScore.Length; i++)
                Assert.True(result.pep[byScore[i]] <= result.pep[byScore[i - 1]]);
            Assert.True(result.pep[byScore.Last()] < 0.01);
            // A quarter of the way up the ranking lies inside the null half of the targets, where
            // PEP is expected above 0.8.
            Assert.True(result.pep[byScore[byScore.Length / 4]] > 0.8);
        }

        [Fact]
        public void ATargetWithoutADensityKeepsANaNPepAndLeavesTheOthersValid()
        {
            Random random = new Random(3);
            double[] decoys = Normal.Samples(random, 0, 1).Take(200).ToArray();
            // No window around the lone top score holds two targets, so its target density is 0.
            double[] targets = Normal.Samples(random, 0, 1).Take(200).Concat(new double[] { 1000 }).ToArray();

            FDRResult result = QValue.calcQValuesFromNull(Scores(decoys, targets), 0.4, new KernelPValueEstimator(), true);

            // Only the isolated score 1000 gets NaN; the 200 ordinary targets must stay in 0..1.
            Assert.True(double.IsNaN(result.pep.Last()));
            Assert.All(result.pep.Take(200), v => Assert.InRange(v, 0, 1));
        }

        [Fact]
        public void KernelPValuesMatchTheNormalTailOfTheNull()
        {
            double[] nulls = Normal.Samples(new Random(5), 0, 1).Take(4000).ToArray();
            // P-values are upper tails, so -10 gives about 1, 0 about one half, and 1.645, the
            // normal 95% point, about 0.05.
            List<double> p = new KernelPValueEstimator().calculatePValues(nulls.ToList(), new List<double> { -10, 0, 1.645, 10 });

            Assert.Equal(1, p[0], 3);
            Assert.InRange(p[1], 0.45, 0.55);
            Assert.InRange(p[2], 0.04, 0.065);
            Assert.True(p[3] < 1e-6);

            var composite = new KernelPValueEstimator().getDistribution(nulls);
            // The cumulative and complementary functions must add to 1 at any point.
            Assert.Equal(1, composite.DistributionFunction(0.7) + composite.ComplementaryDistributionFunction(0.7), 9);
            // Standard normal density at 0 is 0.399; the windows widen it a little.
            Assert.InRange(composite.density(0), 0.34, 0.41);
        }

        [Fact]
        public void EmpiricalFdrIsTheRatioOfDecoysToTargetsAtOrAboveEachScore()
        {
            List<Observation> input = new List<Observation>
            {
                new Observation(3, Classification.Decoy), new Observation(1, Classification.Decoy),
                new Observation(5, Classification.NoDecoy), new Observation(2, Classification.NoDecoy),
                new Observation(4, Classification.NoDecoy)
            };

            List<Observation> fdr = FDR.CalculateFDR(input);

            // Running minimum from the low end: 2/3 at 1, 1/3 at 2, min(1/2, 1/3) at 3, 0 above.
            Assert.Equal(new[] { 3.0, 1, 5, 2, 4 }, fdr.Select(o => o.CScore));
            Near.Equal(new[] { 1.0 / 3, 2.0 / 3, 0, 1.0 / 3, 0 }, fdr.Select(o => o.QValue), 1e-12);
        }
    }

    /// <summary>
    /// Compares two sequences element by element with an absolute tolerance.
    /// </summary>
    internal static class Near
    {
        public static void Equal(IEnumerable<double> expected, IEnumerable<double> actual, double tolerance)
        {
            // Both sequences are read once into arrays, so lazy inputs are not enumerated twice.
            double[] e = expected.ToArray(), a = actual.ToArray();
            // Lengths are checked first, so the loop cannot index past the shorter array.
            Assert.Equal(e.Length, a.Length);
            for (int i = 0; i < e.Length; i++)
                Assert.Equal(e[i], a[i], tolerance);
        }
    }
}
