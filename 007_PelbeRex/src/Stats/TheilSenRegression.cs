/*
 * Fits a line robustly by taking the median of the slopes between every pair of points, then the
 * median of the intercepts y − slope·x. The pairwise slopes go into one array of n(n−1)/2 entries.
 * A sequential double loop fills it, or, in parallel mode, one task per point run through
 * Parallel.ForEach, each writing its own slice. The resulting slope and intercept are written into
 * the inherited factors array.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRex.Stats
{
    [Serializable()]
    public class TheilSenRegression : LinearRegression
    {
        bool parallel;
        public TheilSenRegression(double[] xValues, double[] yValues, bool parallel = false) : base(xValues, yValues) { this.parallel = parallel; }
        public TheilSenRegression(double k, double d) : base(k, d) { }

        protected override void parse(double[] xValues, double[] yValues)
        {
            var n = xValues.Length;

            // Fewer than two points give an empty slope array, and factors are then left
            // untouched.
            var slopeDistribution = new double[n * (n - 1) / 2];
            if (parallel)
            {
                List<TheilSenCalculationTask> tasks = new List<TheilSenCalculationTask>(n);
                for (int i = 0; i < xValues.Length; ++i)
                {
                    tasks.Add(new TheilSenCalculationTask(i, xValues, yValues, slopeDistribution));
                }
                Parallel.ForEach<TheilSenCalculationTask>(tasks, TheilSenCalculationTask.Process);
            }
            else
            {
                int cnt = 0;
                for (int i = 0; i < xValues.Length; ++i)
                {
                    for (int j = i + 1; j < xValues.Length; ++j)
                    {
                        slopeDistribution[cnt] = (yValues[j] - yValues[i]) / (xValues[j] - xValues[i]);
                        cnt++;
                    }
                }
            }
            // Pairs with equal x produce infinite or NaN slopes, which are sorted along with the
            // rest. Length/2 takes the upper of the two middle values for an even count, e.g.
            // index 3 of 6 slopes.
            Array.Sort(slopeDistribution);
            if (slopeDistribution.Length > 0)
            {
                var slope = slopeDistribution[slopeDistribution.Length / 2];
                var interceptDist = new double[n];
                for (int i = 0; i < xValues.Length; ++i)
                {
                    interceptDist[i] = yValues[i] - slope * xValues[i];
                }
                Array.Sort(interceptDist);
                var intercept = interceptDist[interceptDist.Length / 2];
                factors[0] = slope;
                factors[1] = intercept;
            }
        }

        private class TheilSenCalculationTask
        {
            double[] results;
            double[] xValues;
            double[] yValues;
            int i;
            public TheilSenCalculationTask(int i, double[] xValues, double[] yValues, double[] results)
            {
                this.i = i;
                this.xValues = xValues;
                this.yValues = yValues;
                this.results = results;
            }

            public void process()
            {

                int n = xValues.Length;
                int m = i;
                // Row i starts after the (n−1)+(n−2)+…+(n−i) slopes of the earlier rows, which
                // equals n·i − i(i+1)/2. For n=4 the rows start at 0, 3, 5 and 6, matching the
                // sequential order, so the tasks write disjoint ranges of the shared array.
                int cnt = (int)(m * ((m + 1) / 2.0));
                int cnt2 = n * i - cnt;
                for (int j = i + 1; j < xValues.Length; ++j)
                {
                    results[cnt2] = (yValues[j] - yValues[i]) / (xValues[j] - xValues[i]);
                    cnt2++;
                }
            }

            public static void Process(TheilSenRegression.TheilSenCalculationTask task) { task.process(); }
        }
    }
}
