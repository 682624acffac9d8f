/*
 * Checks the normalization helpers: row-wise median centering with a shift, z-scores, quantity
 * normalizations that must survive a save-and-parse round trip, relative quantities across runs
 * with group-summary strategies, and score spaces that map decoy percentiles onto a reference.
 * Child entries tied to Parent runs form the groups, and entries in different runs are paired by
 * id. The relative-quantity calculator needs setNormalizedBasePeak on the full list before
 * relative values, ranks or the peak sum are read.
 */
using System.Collections.Generic;
using System.Linq;
using PelbeRex;
using PelbeRex.Stats;
using PelbeRex.Stats.Normalization;
using PelbeRex.Stats.Normalization.QuantityNormalization;
using PelbeRex.Stats.Normalization.RelativeWithinGroup;
using PelbeRex.Stats.Normalization.ScoreNormalization;
using Xunit;

namespace Tests.PelbeRex
{
    public class NormalizationTests
    {
        [Fact]
        public void MedianCenteringCentresEachRowAndShiftsAllByTheLowestValue()
        {
            // The row medians 3 and 20 are subtracted, and with the flag set the lowest centred
            // value, -10, is lifted to 0.
            double[,] data = Normalization.medianCentering(new double[,] { { 1, 3, 5 }, { 10, 20, 60 } }, true);
            // Centred rows {-2, 0, 2} and {-10, 0, 40}, then all shifted by 10.
            Assert.Equal(new double[,] { { 8, 10, 12 }, { 0, 10, 50 } }, data);
        }

        /// <summary>
        /// The divisor is n here (sqrt(32 / 8) = 2), unlike the sample sigma of
        /// BasicNormalDistribution; for example 2 maps to (2 - 5) / 2 = -1.5.
        /// </summary>
        [Fact]
        public void StandardizingGivesZScores()
        {
            // Mean 5, population standard deviation 2.
            Near.Equal(new[] { -1.5, -0.5, -0.5, -0.5, 0, 0, 1, 2 }, Normalization.standardizing(new double[] { 2, 4, 4, 4, 5, 5, 7, 9 }), 1e-12);
        }

        /// <summary>
        /// Traces: the factor 0.5 * 2 + 1 = 2 gives 100 * 2 = 200; z = (12 - 10) / 2 = 1 gives 100
        /// + 10 = 110; z = -15 gives -50, which is raised to the floor 1.
        /// </summary>
        [Theory]
        [InlineData("regression", 100, 2, 200)]
        [InlineData("standard", 12, 0, 110)]
        [InlineData("standard", -20, 0, 1)]
        public void QuantityNormalizationAppliesItsRuleBeforeAndAfterSaving(string kind, double quantity, double rt, double expected)
        {
            // Regression factor 0.5 rt + 1; standard: z against run (10, 2), rescaled to global (100, 10), never below 1.
            AQuantityNormalization norm = kind == "regression"
                ? (AQuantityNormalization)new RegressionNormalization(new LinearRegression(0.5, 1))
                : new StandardNormalization(10, 2, 100, 10);

            Assert.Equal(expected, norm.Normalize(quantity, rt), 1e-9);
            // Serialize followed by ParseNormalization must rebuild a normalization that gives the
            // same value.
            Assert.Equal(expected, AQuantityNormalization.ParseNormalization(norm.Serialize()).Normalize(quantity, rt), 1e-9);
        }

        /// <summary>
        /// Helper that builds one entry of the given run; equal ids across runs are what the
        /// calculator pairs.
        /// </summary>
        private static Child Entity(Parent parent, string id, double quantity)
        {
            return new Child(parent) { ChildId = id, ChildQuantity = quantity };
        }

        [Theory]
        [InlineData("mean")]
        [InlineData("median")]
        public void RelativeQuantitiesScaleGroupsToTheTemplateAndTheLargestIsHundred(string strategy)
        {
            Parent run1 = new Parent(1), run2 = new Parent(2);
            // Run 2 is run 1 at half the level.
            List<IGroup<string, int>> all = new List<IGroup<string, int>>
            {
                Entity(run1, "y1", 100), Entity(run1, "y2", 200), Entity(run1, "y3", 400),
                Entity(run2, "y1", 50), Entity(run2, "y2", 100), Entity(run2, "y3", 200)
            };
            RelativeQuantityCalculator<string, int> calc = new RelativeQuantityCalculator<string, int>();
            // This must be called with every entry before any relative value, rank or sum is read.
            calc.setNormalizedBasePeak(all);

            IGroupPelbeRex refine = strategy == "mean" ? (IGroupPelbeRex)new GroupMeanStrategy() : new GroupMedianStrategy();
            // After run 2 is scaled to run 1, the groups hold equal values, so the mean and median
            // strategies agree: 100, 200 and 400 become 25, 50 and 100 relative to the largest.
            Dictionary<string, double> relative = calc.getScaledRefinedRelativeQuantity(all, refine);

            Assert.Equal(25, relative["y1"], 1e-9);
            Assert.Equal(50, relative["y2"], 1e-9);
            Assert.Equal(100, relative["y3"], 1e-9);
            // 25 + 50 + 100 = 175.
            Assert.Equal(175, calc.getNormalizedPeakSum(), 1e-9);
            // Rank 1 is the largest group, y3, and rank 3 the smallest, y1.
            Assert.Equal(1, calc.getRelativeQuantityRank(all[2]));
            Assert.Equal(3, calc.getRelativeQuantityRank(all[0]));
        }

        /// <summary>
        /// The NaN is placed in either run in turn, and both cases must give the same results.
        /// </summary>
        [Theory]
        [InlineData(double.NaN, 50)]
        [InlineData(50, double.NaN)]
        public void AMissingValueLeavesItsPairOutOfBothSums(double slaveA, double templateA)
        {
            Parent run1 = new Parent(1), run2 = new Parent(2);
            // Run 2 is the template; one run's a is not measured, so only b pairs: run 1 scales by 100 / 200.
            Child a1 = Entity(run1, "a", slaveA), b1 = Entity(run1, "b", 200);
            List<IGroup<string, int>> all = new List<IGroup<string, int>>
            {
                a1, b1, Entity(run2, "a", templateA), Entity(run2, "b", 100), Entity(run2, "c", 400)
            };
            RelativeQuantityCalculator<string, int> calc = new RelativeQuantityCalculator<string, int>();
            calc.setNormalizedBasePeak(all);

            // a averages 50 and b 150 over both runs, halved; the base is run 2's c, 400.
            Assert.Equal(6.25, calc.getRelativeQuantity(a1), 1e-9);
            Assert.Equal(18.75, calc.getRelativeQuantity(b1), 1e-9);
        }

        /// <summary>
        /// A median of two values is their mean, (1 + 2) / 2 = 1.5; the mean of 1, 2 and 6 is 3.
        /// </summary>
        [Theory]
        [InlineData("mean", new double[] { 1, 2, 6 }, 3)]
        [InlineData("median", new double[] { 1, 2, 6 }, 2)]
        [InlineData("median", new double[] { 1, 2 }, 1.5)]
        public void GroupStrategiesSummarise(string strategy, double[] values, double expected)
        {
            IGroupPelbeRex refine = strategy == "mean" ? (IGroupPelbeRex)new GroupMeanStrategy() : new GroupMedianStrategy();
            Assert.Equal(expected, refine.getSummaryStatistic(values.ToList()), 1e-12);
        }

        /// <summary>
        /// Minimal subclass that calls init from its constructor, so each space is usable as soon
        /// as it is built.
        /// </summary>
        private class ScoreSpace : ACScoreNormalizationSpace
        {
            public ScoreSpace(List<double> targets, List<double> decoys)
            {
                init(targets, decoys, decoys.Min(), decoys.Max(), 0.25);
            }
        }

        [Fact]
        public void ScoreSpaceMapsDecoyPercentilesOntoTheReference()
        {
            // 101 decoys 0..100 put the 5% and 95% percentiles exactly on 5 and 95.
            List<double> decoys = Enumerable.Range(0, 101).Select(i => (double)i).ToList();
            // Targets are the decoys shifted by 45, so (140 - 95) / 90 = 0.5.
            ScoreSpace space = new ScoreSpace(decoys.Select(d => d + 45).ToList(), decoys);
            // The reference decoys run 0..200 in steps of 2.
            ScoreSpace reference = new ScoreSpace(decoys, decoys.Select(d => 2 * d).ToList());

            // Target 95% quantile 140 vs decoy 95; decoy 5-95% range 90.
            Assert.Equal(0.5, space.ClassDistance, 1e-12);

            // The reference's decoy percentiles are twice as far apart, so distances double.
            space.setReference(reference);
            DecoyDistribution map = space.DecoyDistribution;
            // A gap of 20 in this space maps to 40 in the reference.
            Assert.Equal(40, map.Normalize(30) - map.Normalize(10), 1e-9);
            // ToByte and the byte constructor must round-trip the map.
            Assert.Equal(map.Normalize(30), new DecoyDistribution(map.ToByte()).Normalize(30), 1e-12);
        }
    }
}
