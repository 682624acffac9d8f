/*
 * Checks the regression and interpolation types on small inputs whose results can be traced by
 * hand. The fits covered are exact and least-squares fits with their statistics, a Theil–Sen
 * slope, formula models, and a bucketed moving-average regression that may or may not follow
 * declines. Text and stream save-and-load round trips must reproduce the same predictions. Grid
 * interpolations are checked with a constant noise value filling points outside the data.
 */
using System;
using System.IO;
using System.Linq;
using PelbeRex.Stats;
using PelbeRex.Stats.Interpolation;
using Xunit;

namespace Tests.PelbeRex
{
    public class RegressionTests
    {
        /// <summary>
        /// The shared x grid 0..99.
        /// </summary>
        private static readonly double[] Hundred = Enumerable.Range(0, 100).Select(i => (double)i).ToArray();

        /// <summary>y = 2x + 1 on 0..99 with two gross outliers.</summary>
        private static double[] LineWithOutliers()
        {
            double[] y = Hundred.Select(x => 2 * x + 1).ToArray();
            // The true values at these points are 21 and 121.
            y[10] = 500;
            y[60] = -300;
            return y;
        }

        [Fact]
        public void PolynomialFitRecoversAnExactQuadraticAndHonoursBounds()
        {
            double[] x = { 0, 1, 2, 3, 4, 5 };
            // The data follow y = 2x² - 3x + 1 exactly.
            PolinomialRegression reg = new PolinomialRegression(x, x.Select(v => 2 * v * v - 3 * v + 1).ToArray(), 2);

            // The factors are listed from the highest power down.
            Near.Equal(new double[] { 2, -3, 1 }, reg.getFactors(), 1e-9);
            // 2 * 100 - 30 + 1 = 171.
            Assert.Equal(171, reg.predict(10), 1e-7);
            Assert.Equal(1, reg.getRSquared(), 1e-9);
            // Reverting this quadratic is expected to throw ArithmeticException.
            Assert.Throws<ArithmeticException>(() => reg.revert(6));

            // With the bounds set, 171 is capped to 100 and predict(0) = 1 is raised to 50.
            reg.setMax(100);
            reg.setMin(50);
            Assert.Equal(100, reg.predict(10), 1e-9);
            Assert.Equal(50, reg.predict(0), 1e-9);
        }

        [Fact]
        public void LinearFitIsLeastSquaresWithItsConfidenceBand()
        {
            // Sxy = 3, Sxx = 5: slope 0.6, intercept 0.1; residuals ±0.1, ±0.3 give SSE 0.2 of SST 2.
            LinearRegression reg = new LinearRegression(new double[] { 0, 1, 2, 3 }, new double[] { 0, 1, 1, 2 });

            Assert.Equal(0.6, reg.K, 1e-9);
            Assert.Equal(0.1, reg.D, 1e-9);
            Assert.Equal(0.9, reg.getRSquared(), 1e-9);
            // (1.9 - 0.1) / 0.6 = 3.
            Assert.Equal(3, reg.revert(1.9), 1e-9);
            // z * sqrt(s² (1/n + (x - x̄)² / Sxx)) at x = 0 with s² = 0.2 / 2.
            Assert.Equal(Math.Sqrt(0.1 * (0.25 + 2.25 / 5)), reg.normalConfidenceIntervals(1)[0], 1e-9);
        }

        [Fact]
        public void TheilSenIgnoresAnOutlier()
        {
            // Six of the ten pairwise slopes are 2 and four involve the outlier, so the median
            // slope is 2; y - 2x is 1 for four points, so the intercept is 1.
            TheilSenRegression reg = new TheilSenRegression(new double[] { 0, 1, 2, 3, 4 }, new double[] { 1, 3, 5, 7, 100 });
            Assert.Equal(2, reg.K, 1e-12);
            Assert.Equal(1, reg.D, 1e-12);
        }

        [Fact]
        public void ModelRegressionsPredictFromTheirFormula()
        {
            // 2 * e^(0.5 * 2) = 2e.
            Assert.Equal(2 * Math.E, new ExponentialRegression(2, 0.5).predict(2), 1e-12);
            // 3 * 4² = 48.
            Assert.Equal(48, new PowerRegression(3, 2).predict(4), 1e-12);
            // 0.01 * 500 = 5 ppm at m/z 500 is 0.0025.
            Assert.Equal(0.0025, new PPMToMZConversionRegression(new PowerRegression(0.01, 1)).predict(500), 1e-12);
        }

        [Fact]
        public void MovingAverageRegressionFollowsTheLineDespiteOutliersAndReverts()
        {
            MovingAverageLocalRegression reg = new MovingAverageLocalRegression(Hundred, LineWithOutliers(), allowDecline: false, robust: true, bucketSize: 11);

            // 2 * 37.3 + 1 = 75.6.
            Assert.Equal(75.6, reg.predict(37.3), 1e-9);
            Assert.Equal(37.3, reg.revert(75.6), 1e-9);
            // The local line at that value has the global slope 2.
            Assert.Equal(2, reg.getSubRegression(75.6, true).K, 1e-9);
        }

        [Fact]
        public void MovingAverageRegressionSkipsDeclinesOnlyWhenTold()
        {
            // A tent that rises to 49 at x = 49 and falls back to 1 at x = 99.
            double[] tent = Hundred.Select(x => x < 50 ? x : 100 - x).ToArray();
            MovingAverageLocalRegression free = new MovingAverageLocalRegression(Hundred, tent, true, true, 11);
            MovingAverageLocalRegression rising = new MovingAverageLocalRegression(Hundred, tent, false, true, 11);

            // The falling side gives 100 - 80 = 20.
            Assert.Equal(20, free.predict(80), 1e-9);
            // 20 is reached on both sides of the peak, and revert must throw there, also after a
            // Serialize and Parse round trip.
            Assert.Throws<ArithmeticException>(() => free.revert(20));
            Assert.Throws<ArithmeticException>(() => MovingAverageLocalRegression.Parse(free.Serialize()).revert(20));
            // Without declines, predictions keep rising past the peak.
            Assert.True(rising.predict(80) > rising.predict(40));
            Assert.Equal(30, rising.revert(rising.predict(30)), 1e-9);
        }

        [Theory]
        [InlineData("poly")]
        [InlineData("linear")]
        [InlineData("theil")]
        [InlineData("local")]
        public void RegressionSurvivesTextSaveAndLoad(string kind)
        {
            double[] y = LineWithOutliers();
            // All four kinds are fitted to the same line with outliers.
            ARegression reg = kind == "poly" ? new PolinomialRegression(Hundred, y, 2)
                : kind == "linear" ? new LinearRegression(Hundred, y)
                : kind == "theil" ? (ARegression)new TheilSenRegression(Hundred, y)
                : new MovingAverageLocalRegression(Hundred, y, robust: true);

            ARegression back = ARegression.ParseRegression(reg.Serialize());

            // -5 and 150 lie outside the data and 0.5 lies between grid points.
            foreach (double x in new[] { -5, 0.5, 37.3, 150 })
                Assert.Equal(reg.predict(x), back.predict(x), 1e-9);
            Assert.Equal(Hundred, back.getXValues());
            // Serialize(false) leaves the x values out, so the parsed copy returns null for them.
            Assert.Null(ARegression.ParseRegression(reg.Serialize(false)).getXValues());
        }

        [Theory]
        [InlineData(false, 1.5, 15)]
        [InlineData(false, 2, 20)]
        [InlineData(false, 5, 30)]
        [InlineData(true, 5, 50)]
        [InlineData(true, 0, 0)]
        public void DirectInterpolationSortsKeepsTheFirstDuplicateAndExtrapolatesWhenAsked(bool extrapolate, double x, double expected)
        {
            // Sorting gives x 1, 2, 3 with y 10, 20, 30 (the later 25 at x = 2 is dropped); beyond
            // 3 the last value 30 holds unless extrapolation continues the slope 10 to 50 at 5 and
            // 0 at 0.
            BasicDirectInterpolationRegression reg = new BasicDirectInterpolationRegression(new double[] { 3, 1, 2, 2 }, new double[] { 30, 10, 20, 25 }, extrapolate);
            Assert.Equal(expected, reg.predict(x), 1e-12);
        }

        [Fact]
        public void DirectInterpolationHandsOutOfRangeValuesToItsExtrapolationAndSurvivesAStream()
        {
            // LinearRegression(0, -1) predicts -1 everywhere, which is used outside 1..3.
            DirectInterpolationRegression reg = new DirectInterpolationRegression(new double[] { 1, 2, 3 }, new double[] { 10, 20, 30 }, new LinearRegression(0, -1));
            Assert.Equal(-1, reg.predict(7), 1e-12);
            Assert.Equal(15, reg.predict(1.5), 1e-12);

            MemoryStream stream = new MemoryStream();
            new BasicDirectInterpolationRegression(new double[] { 1, 2, 3 }, new double[] { 10, 20, 30 }, true).ToStream(stream);
            // The stream is rewound so the constructor reads from its start.
            stream.Position = 0;
            BasicDirectInterpolationRegression back = new BasicDirectInterpolationRegression(stream);
            Assert.Equal(15, back.predict(1.5), 1e-12);
            // The extrapolation setting survives the stream: 50 at x = 5.
            Assert.Equal(50, back.predict(5), 1e-12);
        }

        [Fact]
        public void QValueInterpolationMapsScoresToQValuesAndBack()
        {
            // The repeated q-value 0.1 at score 4 is dropped.
            QvalueInterpolationRegression reg = new QvalueInterpolationRegression(new double[] { 4, 2, 1, 3 }, new[] { 0.1, 0.3, 0.4, 0.1 });

            Assert.Equal(3, reg.Count);
            // After the drop the points are (1, 0.4), (2, 0.3), (3, 0.1), so 2.5 is midway at 0.2;
            // scores above 3 keep 0.1.
            Assert.Equal(0.2, reg.predict(2.5), 1e-12);
            Assert.Equal(0.1, reg.predict(10), 1e-12);
            // 0.35 is midway between 0.4 and 0.3, so it reverts to x = 1.5.
            Assert.Equal(1.5, reg.revert(0.35), 1e-12);
            Assert.Equal(0.4, reg.MaxQValue);
            Assert.Equal(0.1, reg.MinQValue);
        }

        [Fact]
        public void LinearInterpolationFillsTheGridAndUsesNoiseOutsideTheData()
        {
            float[,] data = { { 0, 1, 2 }, { 0, 10, 20 } };
            // Steps of 0.5 from -1 up to but not including 3.
            float[,] grid = new LinearInterpolationStrategy().interpolate(data, 0.5f, -1, 3, new StaticNoiseStrategy(7));

            Assert.Equal(new float[] { -1, -0.5f, 0, 0.5f, 1, 1.5f, 2, 2.5f }, Enumerable.Range(0, grid.GetLength(1)).Select(i => grid[0, i]));
            // Points outside 0..2 take the noise value 7; the rest follow y = 10x.
            Assert.Equal(new float[] { 7, 7, 0, 5, 10, 15, 20, 7 }, Enumerable.Range(0, grid.GetLength(1)).Select(i => grid[1, i]));
        }

        [Fact]
        public void CubicSplineIsTheNaturalSpline()
        {
            // Three knots one apart: M1 = 6 (10 - 40 + 10) / 4 = -30, so S(0.5) = 15 + 0.375 * 30 / 6.
            float[,] grid = new CubicSplineInterpolation().interpolate(new float[,] { { 0, 1, 2 }, { 10, 20, 10 } }, 0.5f, new StaticNoiseStrategy(0));

            Near.Equal(new double[] { 0, 0.5, 1, 1.5, 2 }, Enumerable.Range(0, grid.GetLength(1)).Select(i => (double)grid[0, i]), 1e-6);
            // The knots are symmetric about x = 1, so 1.5 gets the same 16.875 as 0.5.
            Near.Equal(new[] { 10, 16.875, 20, 16.875, 10 }, Enumerable.Range(0, grid.GetLength(1)).Select(i => (double)grid[1, i]), 1e-4);
        }
    }
}
