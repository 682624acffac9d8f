/*
 * Tracks a running count, mean, squared-deviation sum, extremes and an integer total as values
 * stream in through AddValue, without storing the values. Every property reads these accumulators
 * directly.
 */
using System;
using System.Linq;

namespace PelbeRex
{
    public class OnlineNormalDistribution
    {
        /// <summary>
        /// Before any value arrives, Max and Min return these sentinels rather than NaN.
        /// </summary>
        private double max = double.MinValue;
        private double min = double.MaxValue;

        private long count = 0;
        private double mean = 0.0D;
        private double m2 = 0.0D;

        private ulong sum = 0;

        public void AddValue(double value)
        {
            count++;
            double delta = value - mean;
            // Welford update: adding 2 then 4 gives a mean of 2 then 3 and m2 of 0 then 2, so
            // Sigma is √(2/1)≈1.414.
            mean += delta / count;
            m2 += delta * (value - mean);
            max = Math.Max(max, value);
            min = Math.Min(min, value);
            // Each value is converted to ulong before summing, so fractional parts are dropped
            // from Total.
            sum += (ulong)value;
        }

        public double Mean
        {
            get
            {
                if (count == 0)
                {
                    return double.NaN;
                }
                return mean;
            }

        }

        public int N
        {
            get 
            {
                return (int)count;
            }
        }

        public double Max
        {
            get
            {
                return max;
            }
        }

        public double Min
        {
            get
            {
                return min;
            }
        }

        public ulong Total
        {
            get
            {
                return sum;
            }
        }

        public double SquareSum
        {
            get { return m2; }
        }

        public double Sigma
        {
            get
            {
                // Sample deviation over count−1; with a single value this is 0/0, i.e. NaN.
                return Math.Sqrt(m2 / (count - 1));
            }
        }

        public long Count
        {
            get
            {
                return count;
            }
        }

        public double getSigma()
        {
            return Sigma;
        }

        public double getMu()
        {
            return Mean;
        }

    }
}
