/*
 * Fits a piecewise-linear curve. Points are sorted by x and a window slides over them. Each window
 * becomes one point: its mean x paired with either the median y or a Theil–Sen prediction at that
 * mean. Consecutive points are joined by two-point line segments. predict and revert binary-search
 * for the segment whose start lies just below the value, and can optionally hold the end value
 * constant outside the covered range. Serialize writes the flag and every segment, and Parse
 * rebuilds the segments and the index without the training points.
 */
using EnvironmentVariables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace PelbeRex.Stats
{
    [Serializable]
    public class MovingAverageLocalRegression : ARegression
    {
        /// <summary>
        /// Segments are in ascending x order, and each one starts where the previous one ended.
        /// </summary>
        protected RegressionEntry[] localRegressions;
        /// <summary>
        /// When false, only rising segments are kept. Their y starts then ascend too, which is what
        /// lets revert work.
        /// </summary>
        protected bool allowDecline;
        protected bool robust;
        protected int? bucketSize;
        protected int? stepSize;
        public bool useGlobalExtrapolationOfValues;
        /// <summary>
        /// Separates segments in serialized text. It differs from RegressionEntry's inner
        /// separator, so the two levels can be split apart.
        /// </summary>
        private static char seperator = (char)0x18;
        public MovingAverageLocalRegression(double[] xValues, double[] yValues, bool allowDecline = true, bool robust = false, int? bucketSize = null, int? stepSize = null, bool useGlobalExtrapolationOfValues = false) : base(xValues, yValues)
        {
            this.allowDecline = allowDecline;
            this.bucketSize = bucketSize;
            this.stepSize = stepSize;
            this.robust = robust;
            this.useGlobalExtrapolationOfValues = useGlobalExtrapolationOfValues;
            init(xValues, yValues);
        }

        private void init(double[] xValues, double[] yValues)
        {
            if (xValues.Length == 0)
            {
                throw new ArgumentException("Not enough datapoints to train local regression");
            }

            // Works on copies so the caller's arrays keep their order. Array.Sort(keys, items)
            // reorders y together with x. The base fields still reference the caller's unsorted
            // arrays.
            double[] xVals = new double[xValues.Length];
            double[] yVals = new double[yValues.Length];
            Buffer.BlockCopy(xValues, 0, xVals, 0, 8 * xValues.Length);
            Buffer.BlockCopy(yValues, 0, yVals, 0, 8 * yValues.Length);
            Array.Sort(xVals, yVals);
            // Any training exception is printed and becomes the same ArgumentException as an empty
            // result.
            try
            {
                localRegressions = trainLocalRegressions(xVals, yVals);
            } catch (Exception e)
            {
                Console.WriteLine(e.Message);
                localRegressions = null;
            }
            if (localRegressions == null || localRegressions.Length == 0)
            {
                throw new ArgumentException("Not enough datapoints to train local regression");
            }
            // Must come before calcRSquared, which calls predict and therefore needs the index.
            initializeIndices();
            
            calcRSquared(xVals, yVals);
        }

        private MovingAverageLocalRegression()
        {

        }

        protected RegressionEntry[] trainLocalRegressions(double[] xValues, double[] yValues)
        {
            return trainLocalRegressionsParallel(xValues, yValues);
        }

        /// <summary>
        /// One window's x and y slices. After processing, it holds (mean x, value) or null.
        /// </summary>
        private class LocalTrainingTask
        {
            double[] subX;
            double[] subY;
            bool robust;
            Tuple<double, double> result;

            public LocalTrainingTask(double[] subX, double[] subY, bool robust)
            {
                this.subX = subX;
                this.subY = subY;
                this.robust = robust;
            }

            /// <summary>
            /// When either value is NaN, result stays null. An empty window, for instance, gives a
            /// NaN mean because Mean divides 0 by 0.
            /// </summary>
            void process()
            {
                double value = double.NaN;
                double mean = double.NaN;
                if (robust)
                {
                    mean = Mean(subX);
                    value = new TheilSenRegression(subX, subY, false).predict(mean);
                } else
                {
                    int index = getMedianIndex(subY);
                    value = subY[index];
                    mean = Mean(subX);
                }
                

                if (!double.IsNaN(mean) && !double.IsNaN(value))
                {
                    result = new Tuple<double, double>(mean, value);
                }
            }

            public Tuple<double, double> Result
            {
                get
                {
                    return result;
                }
            }

            public static void Process(LocalTrainingTask task)
            {
                task.process();
            }

            public static List<Tuple<double, double>> Process(List<LocalTrainingTask> tasks)
            {
                // Results are collected in task order after all tasks finish, so the list follows
                // window order however the parallel work was scheduled.
                Parallel.ForEach(tasks, Process);
                List<Tuple<double, double>> list = new List<Tuple<double, double>>(tasks.Count);
                foreach (LocalTrainingTask ltt in tasks)
                {
                    if (ltt.result!=null)
                    {
                        list.Add(ltt.result);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// True only when training or parsing produced at least one segment.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return localRegressions != null && localRegressions.Length > 0;
            }
        }

        private RegressionEntry[] trainLocalRegressionsParallel(double[] xValues, double[] yValues)
        {
            try
            {
                // Without bucketSize, the window is a tenth of the points. With fewer than 10
                // points it is 0, every window is empty, and init ends in ArgumentException. The
                // stride falls back to half a window when stepSize is missing or larger than the
                // window, and it is at least 1.
                int windowSize = bucketSize.HasValue ? bucketSize.Value : xValues.Length/10;
                int stride = !stepSize.HasValue || stepSize.Value > windowSize ? windowSize / 2 : stepSize.Value;
                stride = Math.Max(stride, 1);
                // Starting half a window before index 0 makes the first window clipped to half
                // size.
                int start = -(windowSize / 2);

                List<LocalTrainingTask> tasks = new List<LocalTrainingTask>(1000);

                while (start < xValues.Length)
                {
                    int tmpStart = Math.Max(0, start);
                    int dataSize = Math.Min(xValues.Length - tmpStart, windowSize);
                    // Trace for 100 points with window 10 and stride 5: start −5 takes indices
                    // 0–4, then starts 0, 5, …, 90 each take a full window.
                    dataSize = Math.Min(start + windowSize - tmpStart, dataSize);
                    double[] subX = new double[dataSize];
                    double[] subY = new double[dataSize];

                    Buffer.BlockCopy(xValues, tmpStart * 8, subX, 0, dataSize * 8);
                    Buffer.BlockCopy(yValues, tmpStart * 8, subY, 0, dataSize * 8);

                    tasks.Add(new LocalTrainingTask(subX, subY, robust));

                    // Once one more stride plus half a window would reach the last index, start
                    // jumps by the point count and the loop ends. In the trace, start 85 moves to
                    // 90, and 90 then jumps past 100.
                    start += Math.Max(1, start + stride + windowSize / 2 < xValues.Length - 1 ? stride : xValues.Length);
                }

                List<Tuple<double, double>> res = LocalTrainingTask.Process(tasks);

                return fromTupleList(res);
            } catch (Exception e)
            {
                throw e;
            }
        }

        
        
        /// <summary>
        /// Joins the points in order. subLastIndex is the last accepted point. The next point is
        /// accepted only if its x is strictly larger and, unless declines are allowed, the fitted
        /// slope is positive. Rejected points are skipped, so the next segment spans from the last
        /// accepted point. Example with allowDecline false: (1,2), (2,1), (3,4) gives a single
        /// segment from x 1 to x 3. Fewer than two points give no segments.
        /// </summary>
        protected RegressionEntry[] fromTupleList(List<Tuple<double, double>> values)
        {
            List<RegressionEntry> tmpSublinears = new List<RegressionEntry>();
            int subLastIndex = 0;
            for (int a = 0; a < values.Count - 1; a++)
            {
                int next = a + 1;
                if (values[subLastIndex].Item1 < values[next].Item1)
                {
                    LinearRegression tmp = new LinearRegression(new double[] { values[subLastIndex].Item1, values[next].Item1 }, new double[] { values[subLastIndex].Item2, values[next].Item2 });
                    if (tmp.K > 0 || allowDecline)
                    {
                        tmpSublinears.Add(new RegressionEntry(values[subLastIndex].Item1, values[next].Item1, tmp));
                        subLastIndex = next;
                    }
                }
            }

            return tmpSublinears.ToArray();
        }

        /// <summary>
        /// NaN entries are ignored. An empty or all-NaN array gives 0/0, which is NaN.
        /// </summary>
        public static double Mean(double[] values)
        {
            double sum = 0;
            int counter = 0;
            for (int a = 0; a < values.Length; a++)
            {
                if (!double.IsNaN(values[a]))
                {
                    sum += values[a];
                    counter++;
                }
            }
            return sum / counter;
        }

        private static int getMedianIndex(double[] values)
        {
            // Returns the index of the element at position Length/2 in sorted order, which is the
            // upper median for even counts. {5,1,3,2} sorts to 1,2,3,5 and returns index 2, the
            // value 3. An empty array throws.
            int[] orderedY = values.Select((v, i) => new KeyValuePair<double, int>(v, i)).OrderBy(v => v.Key).Select(v => v.Value).ToArray();
            return (orderedY[orderedY.Length / 2]);
        }        
        
        private RegressionEntry findMatchingRegression(double value, RegressionEntry[] regressions, bool inverted = false)
        {
            int index = indexMap.findIndex(value, inverted);
            return regressions[index];
        }

        private interface IRegressionIndexFinder
        {
            int findIndex(double value, bool inverted);
        }

        private IRegressionIndexFinder indexMap;

        /// <summary>
        /// Rebuilds the lookup over the current segments, so it must run again whenever
        /// localRegressions is replaced.
        /// </summary>
        protected void initializeIndices()
        {
            indexMap = new BinaryIndexFinder(localRegressions);            
        }

        private class BinaryIndexFinder : IRegressionIndexFinder
        {
            private double[] localRegressionStartValues;
            private double[] localRegressionInvertedStartValues;


            public BinaryIndexFinder(RegressionEntry[] localRegressions)
            {
                localRegressionStartValues = localRegressions.Select(x => x.start).ToArray();
                localRegressionInvertedStartValues = localRegressions.Select(x => x.startI).ToArray();
            }

            /// <summary>
            /// BinarySearch returns the match index or the complement of the insertion point, and
            /// subtracting one gives the last start below value. With starts {1,3,5}: 4 gives 1, 0
            /// gives 0 and 9 gives 2, so values outside the range fall to the first or last entry.
            /// An exact match on a start returns the previous entry, which ends at that value.
            /// </summary>
            public virtual int findIndex(double value, bool inverted)
            {
                int index = -1;
                if (inverted)
                {
                    index = Array.BinarySearch(localRegressionInvertedStartValues, value);
                }
                else
                {
                    index = Array.BinarySearch(localRegressionStartValues, value);
                }

                if (index < 0)
                {
                    index = ~index;
                }

                return Math.Max(0, index - 1);
            }
        }

        private class HashBasedIndexFinder : BinaryIndexFinder
        {
            private int[] indexHash;
            private double minDelta = Double.MaxValue;
            private double minValue = double.MaxValue;
            private double maxValue = double.MinValue;

            /// <summary>
            /// Builds a table whose cells are half the smallest gap between consecutive starts.
            /// Each cell stores what the binary search returns for the cell's lower edge, so a
            /// lookup is a single division. Inverted lookups still use the binary search.
            /// </summary>
            public HashBasedIndexFinder(RegressionEntry[] localRegressions) : base(localRegressions)
            {
                minValue = localRegressions[0].start;
                for (int a = 1; a < localRegressions.Length; a++)
                {
                    minDelta = Math.Min(minDelta, localRegressions[a].start - localRegressions[a - 1].start);
                    minValue = Math.Min(localRegressions[a].start, minValue);
                    maxValue = Math.Max(localRegressions[a].start, maxValue);
                }
                minDelta /= 2;
                int hashSize = (int)Math.Ceiling((maxValue - minValue) / minDelta);
                indexHash = new int[hashSize];

                for (double v = minValue; v < maxValue; v += minDelta)
                {
                    int index = base.findIndex(v, false);
                    int hash = getHash(v);
                    indexHash[hash] = index;
                }
            }

            /// <summary>
            /// Maps a value to its cell, clamped into the table, so values beyond either end use
            /// the first or last cell.
            /// </summary>
            private int getHash(double value)
            {
                value -= minValue;
                int v = (int)Math.Floor(value / minDelta);
                return Math.Min(indexHash.Length - 1, Math.Max(0, v));
            }

            public override int findIndex(double value, bool inverted)
            {
                if (inverted)
                {
                    return base.findIndex(value, inverted);
                }

                int hash = getHash(value);
                return indexHash[hash];
            }
        }

        public class RegressionEntry
        {
            static char seperator = (char)0x17;
            public readonly LinearRegression regression;
            readonly double center;
            readonly double centerI;
            internal readonly double startI;
            internal readonly double endI;
            internal readonly double start;
            internal readonly double end;

            /// <summary>
            /// start and end are the x bounds. startI, centerI and endI are the line's y at start,
            /// center and end, computed from K and D directly.
            /// </summary>
            public RegressionEntry(double start, double end, LinearRegression regression)
            {
                this.regression = regression;
                center = (end + start) / 2;
                centerI = center * this.regression.K + this.regression.D;
                startI = start * this.regression.K + this.regression.D;
                endI = end * this.regression.K + this.regression.D;
                this.start = start;
                this.end = end;
            }

            /// <summary>
            /// Reads fields in the order Serialize writes them; a missing or unreadable field
            /// throws.
            /// </summary>
            RegressionEntry(string parsableString)
            {
                string[] data = parsableString.Split(seperator);
                regression = new LinearRegression(data[0].SafeParse(), data[1].SafeParse());
                center = data[2].SafeParse();
                centerI = data[3].SafeParse();
                start = data[4].SafeParse();
                end = data[5].SafeParse();
                startI = data[6].SafeParse();
                endI = data[7].SafeParse();
            }

            /// <summary>
            /// Returns null on any parse failure instead of throwing.
            /// </summary>
            public static RegressionEntry Parse(string parsableString)
            {
                try
                {
                    return new RegressionEntry(parsableString);
                } catch { }
                return null;
            }

            public string Serialize()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(regression.K + seperator.ToString() + regression.D);
                sb.Append(seperator.ToString() + center);
                sb.Append(seperator.ToString() + centerI);
                sb.Append(seperator.ToString() + start);
                sb.Append(seperator.ToString() + end);
                sb.Append(seperator.ToString() + startI);
                sb.Append(seperator.ToString() + endI);
                return sb.ToString();
            }

            public double getCenter(bool inverted)
            {
                if (inverted)
                {
                    return centerI;
                }
                return center;
            }

            public override string ToString()
            {
                return start + " - " + end;
            }

            /// <summary>
            /// Returns 1 when v lies below the range, −1 above it, and 0 inside it. In inverted
            /// mode it compares against the y bounds instead.
            /// </summary>
            public int CompareTo(double v, bool inverted)
            {
                if (!inverted)
                {
                    if (v < start)
                    {
                        return 1;
                    }
                    else if (v > end)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                if (v < startI)
                {
                    return 1;
                }
                else if (v > endI)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        public LinearRegression getSubRegression(double value, bool inverted = false)
        {
            // Lookups by y work only when declines are barred, because only then do the y starts
            // ascend.
            if (!inverted || (inverted && !allowDecline))
            {
                return findMatchingRegression(value, localRegressions, inverted).regression;
            }
            throw new ArithmeticException(this.GetType().Name + " is not revertable!");
        }

        public string Serialize()
        {
            StringBuilder res = new StringBuilder();
            // The layout is "True" or "False", followed by one separator-led field per segment.
            res.Append(useGlobalExtrapolationOfValues.ToString());
            string seperator = MovingAverageLocalRegression.seperator.ToString();
            for (int a = 0; a < localRegressions.Length; a++)
            {
                res.Append(seperator + localRegressions[a].Serialize());
            }
            return res.ToString();
        }

        protected override string serializeRegressionParameter()
        {
            return Serialize();
        }
        
        public override string ToString()
        {
            return "Non-linear regression";
        }

        public static MovingAverageLocalRegression Parse(string s)
        {
            try
            {
                string[] data = s.Split(seperator);
                bool useGlobalExtrapolationOfValues = false;
                int offset = 0;
                // When the first field is not a boolean, every field is read as a segment and the
                // flag is left false.
                if ( Boolean.TryParse(data[0], out useGlobalExtrapolationOfValues))
                {
                    offset = 1;
                }
                RegressionEntry[] tmpsublinears = new RegressionEntry[data.Length-offset];
                for (int a = offset; a < data.Length; a++)
                {
                    RegressionEntry tmp = RegressionEntry.Parse(data[a]);
                    if (tmp != null)
                    {
                        tmpsublinears[a-offset] = tmp;
                    } else
                    {
                        // A single bad segment makes the whole Parse return null.
                        throw new Exception();
                    }
                }
                // A fit that forbids declines has only rising segments, so a falling or flat one
                // shows that declines were allowed, and revert then refuses as on the trained fit.
                MovingAverageLocalRegression res = new MovingAverageLocalRegression
                {
                    allowDecline = tmpsublinears.Any(r => r.regression.K <= 0),
                    localRegressions = tmpsublinears,
                    useGlobalExtrapolationOfValues = useGlobalExtrapolationOfValues
                };
                // robust, bucketSize, stepSize and the training points are not restored, and R²
                // stays 0.
                res.initializeIndices();
                return res;
            } catch
            {

            }
            return null;
        }

        public override double predict(double x)
        {
            if (localRegressions == null || localRegressions.Length == 0)
            {
                throw new ArithmeticException();
            }
            RegressionEntry match = findMatchingRegression(x, localRegressions);
            // Segments are contiguous, so x can fall outside its matched segment only before the
            // first segment or after the last. In that case the flag returns that end's y instead
            // of extending the line. Example: a first segment starting at x 1 with startI 2 gives
            // predict(0) = 2.
            if (useGlobalExtrapolationOfValues)
            {
                int diff = match.CompareTo(x, false);
                if (diff == 1)
                {
                    return match.startI;
                }
                else if (diff == -1)
                {
                    return match.endI;
                }
            }
            return (match.regression.K * x + match.regression.D);
        }

        public override double revert(double y)
        {
            // Only in this case are all slopes positive, so the y starts ascend and dividing by K
            // is defined.
            if (!allowDecline)
            {
                if (localRegressions == null)
                {
                    throw new ArithmeticException();
                }

                RegressionEntry match = findMatchingRegression(y, localRegressions, true);

                // Outside the covered y range, returns the x bound of the first or last segment
                // instead of extending the line.
                if (useGlobalExtrapolationOfValues)
                {
                    int diff = match.CompareTo(y, true);
                    if (diff == 1)
                    {
                        return match.start;
                    }
                    else if (diff == -1)
                    {
                        return match.end;
                    }
                }
                return ((y - match.regression.D) / match.regression.K);
            }
            return base.revert(y);
        }
    }
}
