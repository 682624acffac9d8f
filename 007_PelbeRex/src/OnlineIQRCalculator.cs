/*
 * Keeps every finite value it is given and recomputes the interquartile range or the median over
 * all of them on each property read.
 */
using System.Collections.Generic;

namespace PelbeRex
{
   public class OnlineIQRCalculator
    {
        private List<double> values = new List<double>();

        public void AddValue(double value)
        {
            // NaN and infinities are dropped, so they never reach the quantile computations.
            if (!double.IsNaN(value) && !double.IsInfinity(value))
            {
                values.Add(value);
            }
            
        }

        /// <summary>
        /// Return the IQR ranges
        /// </summary>
        public double IQR
        {
            get
            {
                var a = Stats.Stats.quantile(values, 0.25);
                var b = Stats.Stats.quantile(values, 0.75);
                return (b) - (a);
            }
        }

        public double Median
        {
            get
            {
                return Stats.Stats.median(values);
            }
        }
    }
}
