using System;
using System.Collections.Generic;
using System.Linq;

using PelbeRex.Stats;

namespace PelbeRex
{
    public class Normalization
    {
        /// <summary>
        /// Centers the given data on their median value
        /// This operation is done for each (first-dimensional) row independently
        /// </summary>
        /// <param name="data">
        /// Data values in the form of [row, values[]]
        /// that are to be rescaled
        /// </param>
        /// <param name="rescale">
        /// switch that can turn of the rescaling of Master Scales
        /// </param>
        /// <returns>
        /// rescaled values
        /// </returns>
        public static double[,] medianCentering(double[,] data, bool rescale)
        {
            // GetUpperBound returns the last index, hence the <= loops.
            int n = data.GetUpperBound(0);
            int m = data.GetUpperBound(1);
            // One minimum across all rows, so the rescale shift is the same for every row.
            double min = double.MaxValue;

            for (int i = 0; i <= n; i++)
            {
                List<double> values = new List<double>();
                for (int j = 0; j <= m; j++)
                {
                    values.Add(data[i, j]);
                }
                // Each row is centred on its own median: {1, 3, 5} becomes {-2, 0, 2}.
                double median = values.quantile(0.5);
                for (int j = 0; j <= m; j++)
                {
                    data[i, j] = data[i, j] - median;
                    if (data[i, j] < min)
                    {
                        min = data[i, j];
                    }
                }
            }

            if (rescale)
            {
                for (int row = 0; row <= n; row++)
                {
                    for (int col = 0; col <= m; col++)
                    {
                        // Shifting by |min| makes the global minimum 0 when it is negative: {-2,
                        // 0, 2} becomes {0, 2, 4}.
                        data[row, col] = data[row, col] + Math.Abs(min);
                    }
                }
            }

            // The input array is modified in place and returned.
            return data;
        }

        public static double[] standardizing(IEnumerable<double> values)
        {
            // values is enumerated three times, so a lazy sequence is evaluated three times.
            double mean = values.Average();
            double stdev = values.StandardDeviation();
            double[] zValues = values.ToArray();

            for (int i = 0; i < zValues.Length; i++)
            {
                // A zero deviation gives NaN or infinite z values.
                zValues[i] = (zValues[i] - mean) / stdev;
            }

            return zValues;
        }
    }
}
