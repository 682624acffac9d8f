/*
 * Static numeric helpers: quantiles and medians, averages, spreads and normalizations over double
 * and float sequences, correlation and similarity scores, trapezoid integration of two-row curves,
 * and interval overlaps. Most methods come as matching double and float overloads that follow the
 * same steps. Several methods build on each other. median, getIQRange and medianNormalize use the
 * interpolating quantile. calculateArea slices a curve, fixes its edges with newtonInterpolation
 * and hands it to numericIntegral. getSpectralAngle turns cosineSimilarity into an angle score.
 * The class keeps no state, but BenjaminiHochbergCorrection and subtractMean change the caller's
 * collection in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELVOTROExceptions;
using MathNet.Numerics.Statistics;
using EnvironmentVariables;
using System.Collections.Concurrent;

namespace PelbeRex.Stats
{
    public class Stats
    {

        /// <summary>
        /// Returns how many sigmas X lies from mu, e.g. X=13, mu=10, sigma=2 gives 1.5. A sigma of
        /// zero or below yields NaN instead of a division result, and a NaN sigma also ends in NaN
        /// through the division.
        /// </summary>
        public static double zScore(double X, double mu, double sigma)
        {
            if (sigma <= 0.0)
                return Double.NaN;
            else
                return (X - mu) / sigma;
        }

        /// <summary>
        /// Generic method to calculate arbitrary quantiles of any comparable data e.g. strings.
        /// </summary>
        /// <typeparam name="T">A comparable datatype such as strings or numbers</typeparam>
        /// <param name="d">An enumeration of data that is to be evaluated</param>
        /// <param name="p">A fraction between 0 and 1 indicating the quantile</param>
        public static T quantile<T>(IEnumerable<T> d, double p)
            where T : IComparable<T>
        {
            T result;
            // Sorting works on a copy, so the caller's sequence keeps its order; the sequence is
            // enumerated only once, here.
            List<T> CPY = new List<T>(d);
            int N = CPY.Count;
            // A NaN p fails both range tests here and both checks in the else branch, so it ends
            // at the final "Unknown error" exception.
            if (N >= 1 && p >= 0.0 && p <= 1.0)
            {
                try
                {
                    CPY.Sort();
                    // Nearest-rank rule: the index is ceil(p·N)−1, clamped to 0..N−1. With N=4 and
                    // p=0.5, m=2 and the second smallest item is returned; p=0 gives −1, which is
                    // clamped to the smallest.
                    double m = p * N;
                    int bindex = Math.Max(0, ((int)Math.Ceiling(m)) - 1);
                    if (bindex > N - 1)
                        bindex = N - 1;
                    result = CPY[bindex];
                }
                catch (Exception e)
                {
                    // Any exception from sorting or indexing is reported as NotSortableException,
                    // so the original exception's type and message are not passed on.
                    throw new NotSortableException("Datatype " + typeof(T) + " is not sortable");
                }
            }
            else
            {
                if (N < 1)
                    throw new ArgumentException("List too short");
                else if (p < 0.0 || p > 1.0)
                    throw new ArgumentException("Percentile out of range");
                throw new ArgumentException("Unknown error");
            }
            return result;
        }

        /// <summary>
        /// The explicit type argument picks the nearest-rank generic method. Without it, a call
        /// with doubles binds to the interpolating overload, so results differ: for {1,2,3,4} at
        /// 0.5 this returns 2 while quantile returns 2.5.
        /// </summary>
        public static double quantile_naive(IEnumerable<double> d, double p)
        {
            return quantile<double>(d, p);
        }

        /// <summary>
        /// Returns Q3 − Q1 from the interpolating quantile and writes the median through the ref
        /// argument. Each of the three quantile calls enumerates the sequence again. If the first
        /// call throws (e.g. on an empty sequence), median keeps the caller's value, the stack
        /// trace goes to the console and NaN is returned. Example: {1,2,3,4} gives Q1=1.75,
        /// median=2.5, Q3=3.25 and a range of 1.5.
        /// </summary>
        public static double getIQRange(IEnumerable<double> allRT, ref double median)
        {
            try
            {
                var firstQuartileRT = Stats.quantile(allRT, 0.25);
                median = Stats.quantile(allRT, 0.5);
                var thirdQuartileRT = Stats.quantile(allRT, 0.75);
                return thirdQuartileRT - firstQuartileRT;
            }
            catch (Exception e)
            {
                Console.Write(e.StackTrace);
            }
            return Double.NaN;

        }
        /// <summary>
        /// 1 – α quantile q of d
        /// Type 7(default for R)
        /// </summary>
        public static double quantile(IEnumerable<double> d, double p)
        {
            double result;
            List<double> CPY = new List<double>(d);
            int N = CPY.Count;
            if (N >= 1 && p >= 0.0 && p <= 1.0)
            {
                CPY.Sort();
                // Type 7 position: j = p·(N−1), then linear interpolation between the sorted
                // values at floor(j) and floor(j)+1, weighted by the fractional part gamma. For
                // {1,2,3,4} and p=0.25, j=0.75, so the result is 1·0.25 + 2·0.75 = 1.75.
                double j = p * (N - 1);
                int jLow = (int)Math.Floor(j);
                double gamma = j - jLow;
                if (jLow > N - 1)
                    jLow = N - 1;
                result = 0.0;
                if(jLow >= 0 && jLow < N)
                    result += CPY[jLow] * (1.0 - gamma);
                // At p=1, jLow is N−1 and gamma is 0. The upper neighbour would lie past the end,
                // so this bound check skips it and the maximum is returned. With N=1 every valid p
                // returns the single value.
                if(jLow + 1 >= 0 && jLow + 1 < N)
                    result += CPY[jLow + 1] * gamma;
            }
            else
            {
                if (N < 1)
                    throw new ArgumentException("List too short");
                else if (p < 0.0 || p > 1.0)
                    throw new ArgumentException("Percentile out of range");
                throw new ArgumentException("Unknown error");
            }
            return result;
        }

        public static float quantile_naive(IEnumerable<float> d, float p)
        {
            // Same explicit generic call as the double version, so this is nearest rank, not
            // interpolation.
            return quantile<float>(d, p);
        }

        /// <summary>
        /// 1 – α quantile q of d
        /// Type 7(default for R)
        /// </summary>
        public static float quantile(IEnumerable<float> d, float p)
        {
            float result;
            List<float> CPY = new List<float>(d);
            int N = CPY.Count;
            if (N >= 1 && p >= 0.0 && p <= 1.0)
            {
                CPY.Sort();
                // Mirrors the double overload but computes the position and weights in float
                // arithmetic, so results can differ from the double version in the last digits.
                float j = p * (N - 1);
                int jLow = (int)Math.Floor(j);
                float gamma = j - jLow;
                if (jLow > N - 1)
                    jLow = N - 1;
                result = 0.0f;
                if (jLow >= 0 && jLow < N)
                    result += CPY[jLow] * (1.0f - gamma);
                if (jLow + 1 >= 0 && jLow + 1 < N)
                    result += CPY[jLow + 1] * gamma;
            }
            else
            {
                if (N < 1)
                    throw new ArgumentException("List too short");
                else if (p < 0.0 || p > 1.0)
                    throw new ArgumentException("Percentile out of range");
                throw new ArgumentException("Unknown error");
            }
            return result;
        }

        /// <summary>
        /// Arithmetic mean in one pass. With ignoreNAs false, the first NaN stops the loop and NaN
        /// is returned. With it true, NaNs are skipped and left out of the count. Infinities are
        /// not filtered. An empty sequence, or one holding only skipped NaNs, gives NaN because n
        /// stays 0.
        /// </summary>
        public static double average(IEnumerable<double> values, bool ignoreNAs = false)
        {
            double sum = 0;
            int n = 0;
            foreach (var b in values)
            {
                if (Double.IsNaN(b))
                {
                    if (ignoreNAs)
                        continue;
                    return Double.NaN;
                }
                else
                {
                    sum += b;
                    n++;
                }
            }
            if (n > 0)
            {
                sum /= n;
                return sum;
            }
            return Double.NaN;
        }
        /// <summary>Calculate the coefficient of variation (CV) for a list of double values.</summary>
        public static double CalculateCVs(IEnumerable<double> values)
        {
            // Only finite values are kept. The result is 100 × sigma / mu as reported by
            // BasicNormalDistribution, i.e. the CV in percent.
            var norm = new BasicNormalDistribution(values.Where(x => !Double.IsNaN(x) && !Double.IsNegativeInfinity(x) && !Double.IsPositiveInfinity(x)).ToArray());
            return 100 * (norm.getSigma() / norm.getMu());
        }

        /// <summary>
        /// Float counterpart of average with the same NaN and empty-input rules; the sum is kept in
        /// float.
        /// </summary>
        public static float average(IEnumerable<float> values, bool ignoreNAs = false)
        {
            float sum = 0;
            int n = 0;
            foreach (var b in values)
            {
                if (Single.IsNaN(b))
                {
                    if (ignoreNAs)
                        continue;
                    return Single.NaN;
                }
                else
                {
                    sum += b;
                    n++;
                }
            }
            if (n > 0)
            {
                sum /= n;
                return sum;
            }
            return Single.NaN;
        }

        /// <summary>
        /// NaN and infinities are added like any other value, so one NaN makes the sum NaN; empty
        /// input gives 0.
        /// </summary>
        public static double sum(IEnumerable<double> values)
        {
            double result = 0.0;
            foreach (var v in values)
                result += v;
            return result;
        }

        /// <summary>
        /// Uses the interpolating quantile, so an even count averages the two middle values:
        /// {1,2,3,4} gives 2.5.
        /// </summary>
        public static double median(IEnumerable<double> numbers)
        {
            return quantile(numbers, 0.5);
        }

        public static float median(IEnumerable<float> numbers)
        {
            return quantile(numbers, 0.5f);
        }

        /// <summary>
        /// Averages the log10 values and raises 10 to the result: {1, 100} gives logs 0 and 2, mean
        /// 1, result 10. Zero gives an infinite log and a negative value a NaN log; both are left
        /// out of the sum and the count. If no value remains, 0/0 makes the result NaN.
        /// </summary>
        public static double geometricMean(IEnumerable<double> numbers)
        {
            double result = 0.0;
            int n = 0;
            foreach(var v in numbers)
            {
                double t = Math.Log10(v);
                if (!Double.IsNaN(t) && !Double.IsInfinity(t))
                {
                    result += t;
                    n++;
                }
            }
            result /= n;
            return Math.Pow(10.0, result);
        }

        /// <summary>
        /// The float overload keeps the log sum in double and converts only the final power to
        /// float; the skipping rules are the same.
        /// </summary>
        public static float geometricMean(IEnumerable<float> numbers)
        {
            double result = 0.0;
            int n = 0;
            foreach(var v in numbers)
            {
                double t = Math.Log10(v);
                if (!Double.IsNaN(t) && !Double.IsInfinity(t))
                {
                    result += t;
                    n++;
                }
            }
            result /= n;
            return (float)Math.Pow(10.0, result);
        }

        /// <summary>
        /// Returns a new array of relative deviations from the interpolating median: {1,2,3} has
        /// median 2 and becomes {−0.5, 0, 0.5}. A median of 0 turns every entry into a division by
        /// zero.
        /// </summary>
        public static double[] medianNormalize(double[] v)
        {
            var median = Stats.quantile(new List<double>(v), 0.5);
            double[] result = new double[v.Length];
            for (int i = 0; i < v.Length; ++i)
            {
                result[i] = (v[i] - median) / median;
            }
            return result;
        }

        /// <summary>
        /// Centers and scales each value with the mu and sigma that BasicNormalDistribution reports
        /// for the same array; the input array is not changed.
        /// </summary>
        public static double[] standardNormalize(double[] v)
        {
            var norm = new BasicNormalDistribution(v);

            double[] result = new double[v.Length];
            for (int i = 0; i < v.Length; ++i)
            {
                result[i] = (v[i] - norm.getMu()) / norm.getSigma();
            }
            return result;
        }

        /// <summary>
        /// Divides by the sum, or with byMaximum by the largest value, through normalize(double[],
        /// double), which returns a new array. {1,3} becomes {0.25, 0.75} by sum or {1/3, 1} by
        /// maximum. The maximum starts at 0, so an all-negative array uses 0 as its divisor. Null
        /// or empty input is returned as the same reference.
        /// </summary>
        public static double[] normalize(double[] v, bool byMaximum = false)
        {
            if (v != null && v.Length > 0)
            {
                double sum = 0;
                double max = 0;
                for (int i = 0; i < v.Length; ++i)
                {
                    sum += v[i];
                    max = Math.Max(max, v[i]);
                }
                double summedValue = byMaximum ? max : sum;
                // summedValue is a double, so this call binds to the overload that divides by a
                // value, not back to the bool overload.
                return normalize(v, summedValue);
            }
            else
                return v;
        }

        /// <summary>
        /// Unlike the normalize methods, this changes the caller's array in place and returns that
        /// same array. The mean skips NaNs, so NaN entries stay NaN while the others are centered;
        /// if every entry is NaN, all results are NaN.
        /// </summary>
        public static double[] subtractMean(double[] v)
        {
            if (v != null && v.Length > 0)
            {
                double mean = Stats.average(v, true);
                for (int i = 0; i < v.Length; ++i)
                {
                    v[i] = v[i] - mean;
                }
                return v;
            }
            else
                return v;
        }

        /// <summary>
        /// Float copy of normalize(double[], bool), with the same divisor choice and the same null
        /// and empty handling.
        /// </summary>
        public static float[] normalize(float[] v, bool byMaximum = false)
        {
            if (v != null && v.Length > 0)
            {
                float sum = 0;
                float max = 0;
                for (int i = 0; i < v.Length; ++i)
                {
                    sum += v[i];
                    max = Math.Max(max, v[i]);
                }
                float summedValue = byMaximum ? max : sum;
                return normalize(v, summedValue);
            }
            else
                return v;
        }

        /// <summary>
        /// Element-wise division into a new array; a byValue of 0 produces infinities or NaN.
        /// </summary>
        public static double[] normalize(double[] v, double byValue)
        {
            double[] result = new double[v.Length];
            for (int i = 0; i < v.Length; ++i)
            {
                result[i] = v[i] / byValue;
            }
            return result;
        }

        public static float[] normalize(float[] v, float byValue)
        {
            float[] result = new float[v.Length];
            for (int i = 0; i < v.Length; ++i)
            {
                result[i] = v[i] / byValue;
            }
            return result;
        }

        /// <summary>
        /// Sorts the caller's list in place, scales each p-value by n / rank (ranks start at 1) and
        /// returns the smallest scaled value. Example: {0.01, 0.04, 0.03} sorts to {0.01, 0.03,
        /// 0.04}, giving 0.03, 0.045 and 0.04, so 0.03 is returned. An empty list leaves min at
        /// Double.MaxValue.
        /// </summary>
        public static double BenjaminiHochbergCorrection(List<double> pvalues)
        {
            int n = pvalues.Count;
            //sort p-values by size in ascending order
            pvalues.Sort();
            //calculate test statistic: p-value * N / rank for each p-value
            double[] result = new double[pvalues.Count];
            for(int i = 0; i < pvalues.Count; ++i)
            {
                int k = i + 1;
                result[i] = pvalues[i] * n / k;
            }

            double min = Double.MaxValue;
            System.Array.Sort(result);
            System.Array.Reverse(result);
            foreach (var p in result)
                min = Math.Min(p, min);
            return min;
        }

        /// <summary>
        /// Edit distance counting single-character insertions, deletions and substitutions. A null
        /// string is treated like an empty one, so the result is then the other string's length.
        /// </summary>
        public static int CalcLevenshteinDistance(string a, string b)
        {
            if (String.IsNullOrEmpty(a) && String.IsNullOrEmpty(b))
            {
                return 0;
            }
            if (String.IsNullOrEmpty(a))
            {
                return b.Length;
            }
            if (String.IsNullOrEmpty(b))
            {
                return a.Length;
            }

            int lengthA = a.Length;
            int lengthB = b.Length;
            // distances[i, j] holds the distance between the first i characters of a and the first
            // j characters of b. Row 0 and column 0 are filled with 0..length, the cost of
            // building a prefix from nothing.
            var distances = new int[lengthA + 1, lengthB + 1];
            for (int i = 0; i <= lengthA; distances[i, 0] = i++) ;
            for (int j = 0; j <= lengthB; distances[0, j] = j++) ;

            for (int i = 1; i <= lengthA; i++)
                for (int j = 1; j <= lengthB; j++)
                {
                    // Each cell takes the cheapest of three steps: deleting from a, inserting from
                    // b, or matching or substituting from the diagonal predecessor. The
                    // bottom-right cell is therefore the full distance, e.g. 3 for "kitten" and
                    // "sitting".
                    int cost = b[j - 1] == a[i - 1] ? 0 : 1;
                    distances[i, j] = Math.Min
                        (
                        Math.Min(distances[i - 1, j] + 1, distances[i, j - 1] + 1),
                        distances[i - 1, j - 1] + cost
                        );
                }
            return distances[lengthA, lengthB];
        }

        /// <summary>
        /// Population standard deviation, dividing by n rather than n−1: {2,4} has mean 3 and
        /// squared deviations 1 and 1, so the result is 1. Enumerable.Average throws on an empty
        /// sequence, and the sequence is enumerated twice.
        /// </summary>
        public static double StandardDeviation(IEnumerable<double> values)
        {
            double avg = values.Average();
            return Math.Sqrt(values.Average(v => Math.Pow(v - avg, 2)));
        }

        /// <summary>
        /// Median of the absolute deviations from the median, with no scaling constant:
        /// {1,2,3,4,100} has median 3 and deviations {2,1,0,1,97}, so the result is 1.
        /// </summary>
        public static double MedianAbsoluteDeviation(IEnumerable<double> values)
        {
            double med = Stats.median(values);
            return Stats.median(values.Select(x => Math.Abs(x - med)));
        }

        /// <summary>
        /// Standard deviation divided by sqrt(count). On the log scale, NaN and zero entries are
        /// dropped before log10 is taken; negative entries pass the filter and become NaN logs. The
        /// query is lazy, so Count and StandardDeviation each run it again. Without the log scale,
        /// nothing is filtered.
        /// </summary>
        public static double StandardError(IEnumerable<double> values, bool useLogScale)
        {
            IEnumerable<double> relI;
            if (useLogScale)
            {
                relI = from i in values
                       where !Double.IsNaN(i) && !i.Equals(0.0)
                       select Math.Log10(i);
            }
            else
                relI = values;
            if (relI.Count() > 0)
                return Stats.StandardDeviation(relI) / Math.Sqrt(relI.Count());
            else
                return Double.NaN;
        }

        public static double numericIntegral(double[,] data)
        {
            // Integrates over every column of the two-row array.
            return numericIntegral(data, 0, data.GetLength(1));
        }

        /// <summary>
        /// Trapezoid rule with x values in row 0 and y values in row 1, over columns a up to b−1 (b
        /// is exclusive). For x {0,1,2} and y {0,2,2}, the sum is 1·(0+2)/2 + 1·(2+2)/2 = 3. Fewer
        /// than two columns in range give 0.
        /// </summary>
        public static double numericIntegral(double[,] data, int a, int b)
        {
            double result = 0;
            for (int i = a; i < b - 1; ++i)
            {
                result += ((data[0, i + 1] - data[0, i]) / 2.0) * (data[1, i] + data[1, i + 1]);
            }
            return result;
        }

        public static float numericIntegral(float[,] data)
        {
            return numericIntegral(data, 0, data.GetLength(1));
        }

        /// <summary>
        /// Float version of the same trapezoid sum, accumulated in float.
        /// </summary>
        public static float numericIntegral(float[,] data, int a, int b)
        {
            float result = 0;
            for (int i = a; i < b - 1; ++i)
            {
                result += ((data[0, i + 1] - data[0, i]) / 2.0f) * (data[1, i] + data[1, i + 1]);
            }
            return result;
        }

        /// <summary>
        /// Picks the Theil–Sen median-of-slopes model when robust is set, without the parallel
        /// option since that constructor argument defaults to false; otherwise returns the plain
        /// LinearRegression.
        /// </summary>
        public static LinearRegression linearModel(double[] xData, double[] yData, bool robust)
        {
            if (robust == true)
                return new TheilSenRegression(xData, yData);
            else
                return new LinearRegression(xData, yData);
        }

        /// <summary>
        /// Linear interpolation on the line through (x0, y0) and (x1, y1), which also extrapolates
        /// outside that span: x=1.5 between (1,10) and (2,20) gives 15. When x1 is not greater than
        /// x0, y0 is returned.
        /// </summary>
        public static double newtonInterpolation(double x, double x0, double y0, double x1, double y1)
        {
            var difference = x1 - x0;
            if (difference > 0)
                return (y0 + (y1 - y0) / difference * (x - x0));
            else
                return y0;
        }

        /// <summary>
        /// Float counterpart with the same fallback to y0.
        /// </summary>
        public static float newtonInterpolation(float x, float x0, float y0, float x1, float y1)
        {
            var difference = x1 - x0;
            if (difference > 0)
                return (y0 + (y1 - y0) / difference * (x - x0));
            else
                return y0;
        }

        /// <summary>
        /// Area under the whole curve: the range runs from the first to the last x value in row 0.
        /// </summary>
        public static double calculateArea(float[,] data)
        {
            return calculateArea(data[0, 0], data[0, data.GetLength(1) - 1], data);
        }

        /// <summary>
        /// Rounds x/total as a percentage: 3 of 8 with one decimal gives 37.5. A total of 0 gives
        /// an infinite or NaN value from the double division.
        /// </summary>
        public static double ToPercent(int x, int total, int decimals)
        {
            return Math.Round((double)x / (double)total * 100d, decimals);
        }

        /// <summary>Calculates the relative overlap of the range of start and end position of feature X with feature Y and vice versa</summary>
        /// <returns>A value between 0 and 1 indicating the overlap. 0 means no overlap, 1 if a feature is inside the other feature.</returns>
        public static double calculateOverlap(double start1, double end1, double start2, double end2)
        {
            // Length of the intersection divided by the length of the shorter range, capped at 1.
            // [0,10] and [5,20] overlap by 5 against a shorter length of 10, which gives 0.5.
            // Disjoint ranges, or a range of zero or negative length, return 0.
            var start = Math.Max(start1, start2);
            var end = Math.Min(end1, end2);

            var maxOverlap = Math.Min(end1 - start1, end2 - start2);
            var actualOverlap = end - start;
            if (actualOverlap > 0 && maxOverlap > 0)
                return Math.Min(1, actualOverlap / maxOverlap);
            else
                return 0;
        }

        /// <summary>
        /// Computes the area under a two-row curve between startRT and endRT. Row 0 holds x values,
        /// which must be ascending for the binary search, and row 1 holds intensities. The edges
        /// are cut at the exact bounds by interpolation.
        /// </summary>
        public static double calculateArea(float startRT, float endRT, float[,] data)
        {
            var rts = new float[data.GetLength(1)];
            // Row 0 of a rectangular array occupies the first GetLength(1) elements in memory, so
            // this block copy extracts the x values into a 1-D array for binary search.
            Buffer.BlockCopy(data, 0, rts, 0, sizeof(float) * rts.Length);

            // When a bound is not found, ~result is the index of the first larger element. So
            // startIndex is the first point at or after startRT, and endIndex (one less) is the
            // last point at or before endRT. Example with x {1,2,3,4} and range 1.5..3.5:
            // startIndex 1, endIndex 2.
            int startIndex = Array.BinarySearch(rts, startRT);
            startIndex = startIndex < 0 ? ~startIndex : startIndex;

            int endIndex = Array.BinarySearch(rts, endRT);
            endIndex = endIndex < 0 ? ~endIndex - 1 : endIndex;

            // ensure startRT and endRT to be inside data
            startRT = Math.Min(Math.Max(startRT, data[0, 0]), data[0, data.GetLength(1) - 1]);
            endRT = Math.Min(Math.Max(endRT, data[0, 0]), data[0, data.GetLength(1) - 1]);

            // Widens the slice by one point on each side where possible, so the cut edges can be
            // interpolated from a neighbour outside the range; in the example start is 0 and end
            // is 3. Clamping of the bounds happens after the search, so a startRT before the first
            // x gives startIndex 0 and no edge change.
            var start = Math.Max(0, startIndex - 1);
            var end = Math.Min(rts.Length - 1, endIndex + 1);

            // If no point falls inside the range, endIndex is below startIndex and the area is 0.
            if (endIndex >= startIndex)
            {
                var slice = new float[2, end - start + 1];

                // The first copy takes the x values for columns start..end. The second starts
                // GetLength(1)+start elements in, which is row 1 at column start, and fills the
                // slice's second row with the intensities.
                Buffer.BlockCopy(data, start * sizeof(float), slice, 0, slice.GetLength(1) * sizeof(float));
                Buffer.BlockCopy(data, (data.GetLength(1) + start) * sizeof(float), slice, slice.GetLength(1) * sizeof(float), slice.GetLength(1) * sizeof(float));

                // set the new start and end boundaries and interpolate intensity
                if (start < startIndex)
                {
                    // Replaces the outer neighbour column with startRT and interpolates its
                    // intensity between that neighbour and the first inner point. In the example,
                    // the first x becomes 1.5 with the intensity halfway between those at 1 and 2.
                    // When startRT equals an x value, the column duplicates that point and adds
                    // zero width.
                    slice[0, 0] = startRT;
                    slice[1, 0] = (float)Stats.newtonInterpolation(startRT, data[0, start], data[1, start], data[0, startIndex], data[1, startIndex]);
                }

                if (end > endIndex)
                {
                    slice[0, slice.GetLength(1) - 1] = endRT;
                    // Same for the right edge, interpolating between the last inner point and the
                    // outer neighbour.
                    slice[1, slice.GetLength(1) - 1] = (float)Stats.newtonInterpolation(endRT, data[0, endIndex], data[1, endIndex], data[0, end], data[1, end]);
                }

                return numericIntegral(slice, 0, slice.GetLength(1));
            }
            else
            {
                // no indices inside the section
                return 0;
            }
        }

        public static double calculateArea_OLD(int startIndex, int endIndex, float startRT, float endRT, float[,] data)
        {
            startIndex = startIndex > 0 && startRT < data[0, startIndex] ? startIndex - 1 : startIndex;
            endIndex = endIndex < data.GetLength(1) - 1 && endRT > data[0, endIndex] ? endIndex + 1 : endIndex;

            // ensure startRT and endRT to be inside data
            startRT = Math.Min(Math.Max(startRT, data[0, 0]), data[0, data.GetLength(1) - 1]);
            endRT = Math.Min(Math.Max(endRT, data[0, 0]), data[0, data.GetLength(1) - 1]);

            if (endIndex > startIndex)
            {
                var slice = new float[2, endIndex - startIndex + 1];

                Buffer.BlockCopy(data, (startIndex + 1) * sizeof(float), slice, 1 * sizeof(float), (slice.GetLength(1) - 2) * sizeof(float));
                Buffer.BlockCopy(data, (data.GetLength(1) + startIndex + 1) * sizeof(float), slice, (slice.GetLength(1) + 1) * sizeof(float), (slice.GetLength(1) - 2) * sizeof(float));

                // set the new start and end boundaries and interpolate intensity
                slice[0, 0] = startRT;
                slice[0, slice.GetLength(1) - 1] = endRT;

                slice[1, 0] = (float)Stats.newtonInterpolation(startRT, data[0, startIndex], data[1, startIndex], data[0, startIndex + 1], data[1, startIndex + 1]);
                slice[1, slice.GetLength(1) - 1] = (float)Stats.newtonInterpolation(endRT, data[0, endIndex - 1], data[1, endIndex - 1], data[0, endIndex], data[1, endIndex]);

                return Stats.numericIntegral(slice, 0, slice.GetLength(1));
            }
            else
            {
                // no indices inside the section
                return 0;
            }

        }

        /// <summary>
        /// Loops over the length of a. Missing entries of b count as 0 and extra entries of b are
        /// ignored, so {3,4} against an empty b gives 5.
        /// </summary>
        public static float euclidianDistance(float[] a, float[] b)
        {
            float sum = 0.0f;
            for (int i = 0; i < a.Length; ++i)
            {
                float bValue = i < b.Length ? b[i] : 0;
                sum += (float)Math.Pow(a[i] - bValue, 2.0f);
            }
            return (float)Math.Sqrt(sum);
        }

        /// <summary>
        /// Rounds up once the fractional part reaches fraction instead of 0.5. It shifts v so that
        /// this point lands on .5, then rounds away from zero. 2.75 with fraction 0.75 shifts to
        /// 2.5 and becomes 3, while 2.7 shifts to 2.45 and becomes 2. A fraction of 0.5 leaves v
        /// unshifted.
        /// </summary>
        public static double RoundUpAt(double v, double fraction)
        {
            if (fraction >= 0 && fraction <= 1)
            {
                v -= fraction - 0.5;
                return Math.Round(v, MidpointRounding.AwayFromZero);
            }
            else
                throw new ArgumentException("Provided value for 'fraction' must be between 0 and 1");
        }

        public static bool between<T>(T value, T left, T right) where T : IComparable
        {
            // True when both comparisons give the same result. For types whose CompareTo returns
            // −1, 0 or 1, such as int, that means value lies strictly between the bounds in either
            // order, or all three are equal. between(5,1,10) compares −1 with −1 and is true;
            // between(1,1,10) compares 0 with −1 and is false.
            return left.CompareTo(value) == value.CompareTo(right);
        }

        /// <summary>Calculate overlap of two experimental metabolite size profiles (e.g. LC-MS runs) 
        /// <remarks> Algorithm compares profiles from left to right and calculates the overlapping region.</remarks></summary>
        public static double Overlap(double startA, double endA, double startB, double endB)
        {
            if (startA.IsNumber() && startB.IsNumber() && endA.IsNumber() && endB.IsNumber())
            {
                if (startA > endA || startB > endB)
                    throw new ArithmeticException("Invalid range! Start value must be lower or equal end value");

                // Returns the absolute length of the intersection, not a fraction as
                // calculateOverlap does: [0,10] and [5,20] give 5, and disjoint ranges give 0.
                var start = Math.Max(startA, startB);
                var end = Math.Min(endA, endB);
                var overlap = end - start;
                return Math.Max(0, overlap);
            }
            else
                throw new ArgumentException("All provided values must valid numbers (no NaN or Infinity)");

        }

        /// <summary>
        /// Single-pass Pearson r. Running means are updated per element, while varA, varB and cov
        /// build up sums of squared and cross deviations. Each term multiplies the deviation from
        /// the old mean by the deviation from the updated one. The final ratio cancels the common
        /// 1/n. Unequal lengths return NaN, and a constant series makes a variance 0, so the
        /// division yields NaN or infinity.
        /// </summary>
        public static double pearsonCorrelation(double[] a, double[] b)
        {
            if (a.Length == b.Length)
            {
                double meanA = 0.0, meanB = 0.0, varA = 0.0, varB = 0.0, n = 0.0, cov = 0.0;
                for (int i = 0; i < a.Length; ++i)
                {
                    n++;
                    double dA = a[i] - meanA;
                    double dB = b[i] - meanB;
                    meanA += (dA / n);
                    meanB += (dB / n);
                    varA += (dA * (a[i] - meanA));
                    varB += (dB * (b[i] - meanB));
                    cov += (dB * (a[i] - meanA));
                }
                return (cov / (Math.Sqrt(varA) * Math.Sqrt(varB)));
            }
            else
            {
                return Double.NaN;
            }
        }

        public static double spearmanRankCorrelation(float[] a, float[] b)
        {

            return 0;
        }

        /// <summary>
        /// Float overload with the same steps, accumulated in double.
        /// </summary>
        public static double pearsonCorrelation(float[] a, float[] b)
        {
            if (a.Length == b.Length)
            {
                double meanA = 0.0, meanB = 0.0, varA = 0.0, varB = 0.0, n = 0.0, cov = 0.0;
                for (int i = 0; i < a.Length; ++i)
                {
                    n++;
                    double dA = a[i] - meanA;
                    double dB = b[i] - meanB;
                    meanA += (dA / n);
                    meanB += (dB / n);
                    varA += (dA * (a[i] - meanA));
                    varB += (dB * (b[i] - meanB));
                    cov += (dB * (a[i] - meanA));
                }
                return (cov / (Math.Sqrt(varA) * Math.Sqrt(varB)));
            }
            else
            {
                return Double.NaN;
            }
        }

        // https://en.wikipedia.org/wiki/Cosine_similarity
        public static float cosineSimilarity(float[] series1, float[] series2)
        {
            // Loops over the length of series1, so series2 must be at least as long or indexing
            // throws. Each product is formed in float before it is added to the double sums. A
            // zero vector gives 0/0, i.e. NaN.
            double sum = 0, sqSumX = 0, sqSumY = 0;

            for (int i = 0; i < series1.Length; ++i)
            {
                sum += (series1[i] * series2[i]);
                sqSumX += (series1[i] * series1[i]);
                sqSumY += (series2[i] * series2[i]);
            }
            float csim = (float)(sum / (Math.Sqrt(sqSumX) * Math.Sqrt(sqSumY)));
            return csim;
        }

        public static double cosineSimilarity(double[] series1, double[] series2)
        {
            double sum = 0, sqSumX = 0, sqSumY = 0;

            // Uses only the first min(length) elements, so extra values in the longer series are
            // ignored.
            for (int i = 0, n = Math.Min(series1.Length, series2.Length); i < n; ++i)
            {
                sum += (series1[i] * series2[i]);
                sqSumX += (series1[i] * series1[i]);
                sqSumY += (series2[i] * series2[i]);
            }
            double csim = sum / (Math.Sqrt(sqSumX) * Math.Sqrt(sqSumY));
            return csim;
        }

        public static float calcXCorr(float[] series1, float[] series2)
        {
            // Same running-mean Pearson computation as pearsonCorrelation, but with no length
            // check: it loops over the length of series1, so series2 must be at least that long.
            double sumXY = 0.0f,
                meanX = 0.0f,
                meanY = 0.0f,
                varA = 0.0,
                varB = 0.0,
                n = 0.0f;
            for (int i = 0; i < series1.Length; ++i)
            {
                n++;
                var dX = series1[i] - meanX;
                var dY = series2[i] - meanY;
                meanX += (dX / n);
                meanY += (dY / n);
                varA += (dX * (series1[i] - meanX));
                varB += (dY * (series2[i] - meanY));
                sumXY += (dY * (series1[i] - meanX));
            }
            return (float)sumXY / (float)(Math.Sqrt(varA) * Math.Sqrt(varB));
        }

        /// <summary>
        /// Computes the correlation at each lag from −maxdelay to maxdelay and stores it at index
        /// delay+maxdelay; maxdelay 2 gives 5 entries, with index 0 for lag −2. For lag d, element
        /// i of series1 pairs with element i+d of series2. Pairs that fall outside the shorter
        /// length are skipped.
        /// </summary>
        public static float[] calcXCorr(float[] series1, float[] series2, int maxdelay, bool normalize, ref double max)
        {
            double denominator = 1.0f;
            int datalength = Math.Min(series1.Length, series2.Length);
            var XY = series1;
            var YX = series2;
            var xMean = new BasicNormalDistribution(XY);
            var yMean = new BasicNormalDistribution(YX);
            double avgX = xMean.getMu();
            double avgY = yMean.getMu();
            float[] results = new float[2 * maxdelay + 1];
            double sqSum0 = xMean.getSquareSum();
            double sqSum1 = yMean.getSquareSum();
            // With normalize, the sums use mean-centered values and are divided by the product of
            // the square roots of getSquareSum from BasicNormalDistribution. Without it, the
            // denominator stays 1 and raw products are summed.
            if (normalize)
            {
                denominator = Math.Sqrt(sqSum0) * Math.Sqrt(sqSum1);
            }
            for (int delay = -maxdelay; delay <= maxdelay; delay++)
            {

                double sum = 0;
                for (int i = 0; i < datalength; i++)
                {
                    int other = i + delay;
                    if (other < 0 || other >= datalength)
                        continue;
                    if (normalize)
                        sum += (XY[i] - avgX) * (YX[other] - avgY);
                    else
                        sum += XY[i] * YX[other];
                }
                // A denominator of 0 or below, or NaN (which fails the test), stores 0 for that
                // lag.
                if (denominator > 0.0)
                {
                    results[delay + maxdelay] = (float)(sum / denominator);
                }
                else
                {
                    results[delay + maxdelay] = 0.0f;
                }
                // max is only raised, never reset, so the caller's starting value acts as a floor:
                // seeding it with 0 hides an all-negative result.
                max = Math.Max(results[delay + maxdelay], max);
            }
            return results;
        }

        /// <summary>
        /// Double overload with the same lag layout, denominator and max rules.
        /// </summary>
        public static double[] calcXCorr(double[] series1, double[] series2, int maxdelay, bool normalize, ref double max)
        {
            double denominator = 1.0f;
            int datalength = Math.Min(series1.Length, series2.Length);
            var XY = series1;
            var YX = series2;
            var xMean = new BasicNormalDistribution(XY);
            var yMean = new BasicNormalDistribution(YX);
            double avgX = xMean.getMu();
            double avgY = yMean.getMu();
            double[] results = new double[2 * maxdelay + 1];
            double sqSum0 = xMean.getSquareSum();
            double sqSum1 = yMean.getSquareSum();
            if (normalize)
            {
                denominator = Math.Sqrt(sqSum0) * Math.Sqrt(sqSum1);
            }

            for (int delay = -maxdelay; delay <= maxdelay; delay++)
            {

                double sum = 0;
                for (int i = 0; i < datalength; i++)
                {
                    int other = i + delay;
                    if (other < 0 || other >= datalength)
                        continue;
                    if (normalize)
                        sum += (XY[i] - avgX) * (YX[other] - avgY);
                    else
                        sum += XY[i] * YX[other];
                }
                if (denominator > 0.0)
                {
                    results[delay + maxdelay] = sum / denominator;
                }
                else
                {
                    results[delay + maxdelay] = 0.0;
                }
                max = Math.Max(results[delay + maxdelay], max);
            }
            return results;
        }

        /// <summary>
        /// Maps cosine similarity to 1 − 2·angle/π: similarity 1 gives 1, 0 gives 0 and −1 gives
        /// −1. Unequal lengths return NaN before any computation.
        /// </summary>
        public static double getSpectralAngle(double[] a, double[] b)
        {
            if (a.Length != b.Length)
            {
                return Double.NaN;
            }
            double cosSim = Stats.cosineSimilarity(a, b);
            double specAngle = 1.0 - 2 * Math.Acos(cosSim) / Math.PI;
            return specAngle;
        }
    }
}
