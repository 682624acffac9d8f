/*
 * Extension wrappers that pass each call unchanged to the matching static Stats method. Callers
 * can then write x.newtonInterpolation(...), values.quantile(p) or values.StandardDeviation().
 */
using System.Collections.Generic;

namespace PelbeRex.Stats
{
    /// <summary>
    /// Extension forms of Stats methods, as Regression.cs and PelbeRex.Normalization call them.
    /// </summary>
    public static class StatsExtensions
    {
        /// <summary>
        /// The points (x0, y0) and (x1, y1) are passed through in the same order.
        /// </summary>
        public static double newtonInterpolation(this double x, double x0, double y0, double x1, double y1)
        {
            return Stats.newtonInterpolation(x, x0, y0, x1, y1);
        }

        public static double quantile(this IEnumerable<double> values, double p)
        {
            return Stats.quantile(values, p);
        }

        public static double StandardDeviation(this IEnumerable<double> values)
        {
            return Stats.StandardDeviation(values);
        }
    }
}
