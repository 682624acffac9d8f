/*
 * Holds one box plot column: the box statistics for a single x position, either computed from raw
 * values or given directly, plus a label, a comment and colors. From raw values, init sorts a copy
 * and reads the quartiles by index. It places the whiskers at the most extreme values within the
 * 1.5 IQR fences and collects the values outside the fences as outliers. Each accessor takes a
 * logScale flag that returns the base-10 log of the stored linear statistic, while the mean uses a
 * separate average of logs over positive values only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PelbeRex.Stats;
using GuiTemplates.Coloring;

namespace ChartLib.Elements.BoxPlot
{
    public class SimpleBoxPlotDataEntry
    {

        private double median, q1, q3, max, min;
        private double[] maxValues;
        private double[] minValues;
        /// <summary>
        /// These stay 0 for entries built from summary values, since only init sets them.
        /// </summary>
        double lowerWhiskers;
        double upperWhiskers;

        public readonly string Label;
        public readonly string Comment;

        /// <summary>
        /// Horizontal position of the column; the panel sorts entries by it and starts the box
        /// there.
        /// </summary>
        public double x;

        public bool IsValid { get { return isValid; } }

        public double IQR(bool useLogScale)
        {
            return Q3(useLogScale) - Q1(useLogScale);
        }

        /// <summary>
        /// NaN unless init runs, so entries built from summary values carry no mean.
        /// </summary>
        private double mean = double.NaN;
        private double meanOfLogs = double.NaN;

        bool isValid = true;

        /// <summary>
        /// Null colors fall back to a black border and a white fill.
        /// </summary>
        private SimpleBoxPlotDataEntry(double x, string label, string comment, Color? boxBorderColor, Color? boxFillColor = null)
        {
            this.x = x;
            Label = label;
            Comment = comment;
            BoxBorderColor = boxBorderColor ?? Color.Black;
            BoxFillColor = boxFillColor ?? Color.White;

        }

        /// <summary>
        /// Constructor to initialize an Entry
        /// </summary>
        /// <param name="x">double: x value or category label(has to be convertible into a double)</param>
        /// <param name="min">double: minimum value</param>
        /// <param name="q1">double: first quartilerange</param>
        /// <param name="median">double: median value</param>
        /// <param name="q3">double: third quartilerange</param>
        /// <param name="max">double: maximum value</param>
        /// <param name="label">string: label of the entry</param>
        public SimpleBoxPlotDataEntry(double x, double median, double q1, double q3, string label, double min, double max, string comment = "", Color? boxColor = null, Color? boxFillColor = null) : this(x, label, comment, boxColor, boxFillColor)
        {
            // Parameters come in the order median, q1, q3, label, min, max; no outliers are
            // derived, so both outlier arrays stay null.
            this.median = median;
            this.q1 = q1;
            this.q3 = q3;
            this.Label = label;
            this.min = min;
            this.max = max;
        }

        public SimpleBoxPlotDataEntry(double x, float[] values, string label, string comment = "", Color? boxBorderColor = null, Color? boxFillColor = null) : this(x, label, comment, boxBorderColor: boxBorderColor, boxFillColor: boxFillColor)
        {
            // A null float array marks the entry invalid directly; any other array goes through
            // init, which also rejects fewer than two values.
            if (values != null)
            {
                double[] convertedValues = new double[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    convertedValues[i] = values[i];
                }

                init(convertedValues);
            }
            else
            {
                isValid = false;
            }
        }

        public SimpleBoxPlotDataEntry(double x, double[] values, string label, string comment = "", Color? boxBorderColor = null, Color? boxFillColor = null) : this(x, label, comment, boxBorderColor: boxBorderColor, boxFillColor: boxFillColor)
        {
            init(values);
        }

        private void init(double[] values)
        {
            //we need at least two datavalues for a boxplot entry
            isValid = values != null && values.Length > 1;

            if (isValid)
            {
                double[] clonedArray = new double[values.Length];
                // BlockCopy counts bytes, hence Length * sizeof(double); sorting the copy leaves
                // the caller's array in its own order.
                Buffer.BlockCopy(values, 0, clonedArray, 0, clonedArray.Length * sizeof(double));
                Array.Sort(clonedArray);

                min = clonedArray[0];
                max = clonedArray[clonedArray.Length - 1];

                // Quartiles are picked by truncated index, without interpolation: for sorted
                // [1,2,3,4,100] (n 5) the indices are 1, 3 and 2, giving q1 2, q3 4 and median 3.
                // For an even n the median is the upper of the two middle values.
                q1 = clonedArray[(int)(clonedArray.Length * 0.25)];
                q3 = clonedArray[(int)(clonedArray.Length * 0.75)];
                median = clonedArray[(int)(clonedArray.Length * 0.50)];
                mean = Stats.average(values);
                // Non-positive values are skipped because their log is undefined.
                meanOfLogs = Stats.average(values.Where(x => x > 0).Select(x => Math.Log10(x)));

                List<double> upperOutliers = new List<double>();
                List<double> lowerOutliers = new List<double>();

                // Linear-scale fences: with q1 2 and q3 4 the IQR is 2, so the fences are -1 and
                // 7, and 100 becomes an upper outlier.
                double uBound = q3 + IQR(false) * 1.5;
                double lBound = q1 - IQR(false) * 1.5;
                // Whiskers start at the quartiles and only extend to data inside or on the fences.
                lowerWhiskers = q1;
                upperWhiskers = q3;

                for (int i = 0; i < clonedArray.Length; i++)
                {
                    if (clonedArray[i] > uBound)
                    {
                        upperOutliers.Add(clonedArray[i]);
                    }
                    else if (clonedArray[i] < lBound)
                    {
                        lowerOutliers.Add(clonedArray[i]);
                    }
                }

                // In the example, 1 lies within [-1, 2), so the lower whisker moves to 1; nothing
                // lies within (4, 7], so the upper whisker stays at q3, 4.
                initWhiskers(clonedArray, lBound, uBound, q1, q3);

                maxValues = upperOutliers.ToArray();
                minValues = lowerOutliers.ToArray();
            }
        }

        private void initWhiskers(double[] data, double lowerBound, double upperBound, double q1, double q3)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] >= lowerBound && data[i] < q1)
                {
                    lowerWhiskers = Math.Min(data[i], lowerWhiskers);
                }
                if (data[i] <= upperBound && data[i] > q3)
                {
                    upperWhiskers = Math.Max(data[i], upperWhiskers);
                }
            }
        }

        public double[] getMaxValues(bool logScale = false)
        {
            // On log scale the outliers come back as logs, compared with the log of the linear
            // upper fence; for a positive fence, every positive outlier is already above it and
            // passes.
            if (logScale && maxValues != null)
            {
                double threshold = Q3(false) + IQR(false) * 1.5;
                if (logScale)
                {
                    threshold = Math.Log10(threshold);
                }
                List<double> values = new List<double>();
                for (int i = 0; i < maxValues.Length; i++)
                {
                    if (Math.Log10(maxValues[i]) > threshold)
                    {
                        values.Add(Math.Log10(maxValues[i]));
                    }
                }
                return values.ToArray();
            }
            // Off log scale this is the stored array itself, not a copy; it is null for entries
            // built from summary values.
            return maxValues;
        }

        public double[] getMinValues(bool logScale = false)
        {
            if (logScale && minValues != null)
            {
                // When the lower fence is zero or below, its log is -Infinity or NaN, no value
                // compares below it, and the result is empty.
                double threshold = Q1(false) - IQR(false) * 1.5;
                if (logScale)
                {
                    threshold = Math.Log10(threshold);
                }
                List<double> values = new List<double>();
                for (int i = 0; i < minValues.Length; i++)
                {
                    if (Math.Log10(minValues[i]) < threshold)
                    {
                        values.Add(Math.Log10(minValues[i]));
                    }
                }
                return values.ToArray();
            }
            return minValues;
        }
        public double getLowerWhiskers(bool logScale = false)
        {
            if (logScale)
            {
                // Non-positive whiskers map to 0 instead of an undefined log, whereas the other
                // log accessors apply Log10 directly.
                return lowerWhiskers <= 0 ? 0 : Math.Log10(lowerWhiskers);
            }
            return lowerWhiskers;
        }

        public double getUpperWhiskers(bool logScale = false)
        {
            if (logScale)
            {
                return upperWhiskers <= 0 ? 0 : Math.Log10(upperWhiskers);
            }
            return upperWhiskers;
        }

        public double Median(bool logScale = false) { if (logScale) { return Math.Log10(median); } return median; }

        public double Mean(bool logScale = false) { if (logScale) { return meanOfLogs; } return mean; }

        public double Q1(bool logScale = false) { if (logScale) { return Math.Log10(q1); } return q1; }

        public double Q3(bool logScale = false) { if (logScale) { return Math.Log10(q3); } return q3; }

        public double Min(bool logScale = false) { if (logScale) { return Math.Log10(min); } return min; }

        public double Max(bool logScale = false) { if (logScale) { return Math.Log10(max); } return max; }

        public Color BoxBorderColor { get; set; }

        public Color BoxFillColor { get; set; }
    }
}
