/*
 * Maps x to y through predict. The interpolation classes keep x-sorted points without duplicate x,
 * interpolate between the two surrounding points, and treat out-of-range x by clamping, by
 * extending an end segment or through the tryExtrapolate hook; their points can be written to a
 * stream and read back. The other classes turn predictions into an exponential formula, a
 * multiple, or a clamped value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PelbeRex;

using CachingFramework;

namespace PelbeRex.Stats
{
    [Serializable]
    public class BasicDirectInterpolationRegression : IRegression
    {
        protected double[] xvalues;
        protected double[] yvalues;
        protected bool extrapolate;

        public BasicDirectInterpolationRegression(double[] xvalues, double[] yvalues, bool extrapolate = false)
        {
            // removeDuplicates only drops an x that is not greater than its predecessor, so it
            // depends on the arrays being in ascending x order after this call.
            EnvironmentVariables.Util.MultiSort(new double[][] { xvalues, yvalues });
            removeDuplicates(ref xvalues, ref yvalues);
            this.xvalues = xvalues;
            this.yvalues = yvalues;
            this.extrapolate = extrapolate;
        }

        public double predict(double x)
        {
            if(double.IsNaN(x)) { return double.NaN;  }
            return interpolate(x, xvalues, yvalues);
        }

        /// <summary>
        /// interpolates the y value for a specific x value
        /// </summary>
        /// <param name="x">
        /// the x value to interpolate y for
        /// </param>
        /// <returns>
        /// y value
        /// </returns>
        protected double interpolate(double x, double[] xarray, double[] yarray)
        {
            // BinarySearch returns the match index or the complement of the insertion point;
            // inverting it gives the first index with a larger x. For x = {1, 2, 3}, x = 2.5 gives
            // index 2 and x = 2 gives index 1.
            int index = Array.BinarySearch(xarray, x);

            if (index < 0)
            {
                index = ~index;
            }

            bool xoutofRange = x < xarray[0] || x > xarray[xarray.Length - 1];

            // Without extrapolation, an out-of-range x takes the y of the nearest end: for {1, 2,
            // 3}, x = 0 maps to index 0 and x = 5 maps to index 3, clamped to 2.
            if (xoutofRange && !extrapolate)
            {
                // index = min(max(0, index), length(x))
                index = Math.Min(Math.Max(0, index), xarray.Length - 1);
                return yarray[index];
            }

            // Only a subclass can answer here; when tryExtrapolate returns false, the code falls
            // through and uses the nearest end segment instead.
            if(xoutofRange && tryExtrapolate(x, out double y))
            {
                try
                {
                    return y;
                }
                catch { }
            }

            // fix 0 index array positions
            int actual_index = Math.Min(index, xarray.Length - 1);

            int index_down = actual_index > 0 ? actual_index - 1 : 0;

            // multiple origins FIX
            if (actual_index == 0)
            {
                // An x at or below the first point has no lower neighbour, so the first segment,
                // between points 0 and 1, is used instead.
                actual_index = 1;
                index_down = 0;
            }

            double x0 = xarray[index_down];
            double x1 = xarray[actual_index];
            double y0 = yarray[index_down];
            double y1 = yarray[actual_index];

            // Equal x values would leave the slope undefined, so the lower y is returned directly.
            if (x1.Equals(x0))
            {
                return yarray[index_down];
            }

            return x.newtonInterpolation(x0, y0, x1, y1);
        }

        /// <summary>
        /// Hook for subclasses; returning false sends an out-of-range x to the end-segment path
        /// when extrapolate is true.
        /// </summary>
        protected virtual bool tryExtrapolate(double x, out double y)
        {
            y = double.NaN;
            return false;
        }

        public double revert(double y)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the flag, the point count, the x array and the y array in this order; the stream
        /// constructor reads the same order, so both must change together.
        /// </summary>
        public void ToStream(System.IO.Stream stream)
        {
            BinaryConverter.write(stream, BinaryConverter.toByte(extrapolate));
            BinaryConverter.write(stream, BinaryConverter.toByte(xvalues.Length));
            BinaryConverter.write(stream, BinaryConverter.toByte(xvalues));
            BinaryConverter.write(stream, BinaryConverter.toByte(yvalues));
        }

        /// <summary>
        /// Arrays written by ToStream are already sorted and without duplicate x, so they are not
        /// processed again; each array read is given its byte length, count × DOUBLESIZE.
        /// </summary>
        public BasicDirectInterpolationRegression(System.IO.Stream stream)
        {
            extrapolate = BinaryConverter.readBool(stream);
            int datasize = BinaryConverter.readInt(stream);

            xvalues = BinaryConverter.readDoubleArray(stream, datasize * BinaryConverter.DOUBLESIZE);
            yvalues = BinaryConverter.readDoubleArray(stream, datasize * BinaryConverter.DOUBLESIZE);
        }

        private void removeDuplicates(ref double[] xvalues, ref double[] yvalues)
        {
            // remove duplicate xpoints
            List<double> newxvalues = new List<double>();

            List<double> newyvalues = new List<double>();

            double lastx = double.NaN;
            for (int i = 0; i < xvalues.Length; i++)
            {
                // Keeps the first point of each run of equal x: x = {1, 1, 2}, y = {5, 6, 7}
                // become x = {1, 2}, y = {5, 7}.
                if (double.IsNaN(lastx) || xvalues[i] > lastx)
                {
                    //add value
                    newxvalues.Add(xvalues[i]);
                    newyvalues.Add(yvalues[i]);
                }
                lastx = xvalues[i];
            }

            xvalues = newxvalues.ToArray();
            yvalues = newyvalues.ToArray();
        }
    }

    [Serializable]
    public class DirectInterpolationRegression : BasicDirectInterpolationRegression
    {
        private IRegression extrapolationRegression = null;

        public DirectInterpolationRegression(double[] xvalues, double[] yvalues, bool extrapolate = false) 
            : base(xvalues, yvalues, extrapolate)
        {

        }

        /// <summary>
        /// This constructor always turns extrapolate on, so an out-of-range x reaches
        /// tryExtrapolate.
        /// </summary>
        public DirectInterpolationRegression(double[] xvalues, double[] yvalues, IRegression extrapolationRegression) 
            : base(xvalues, yvalues, true)
        {
            this.extrapolationRegression = extrapolationRegression;
        }

        protected override bool tryExtrapolate(double x, out double y)
        {
            y = double.NaN;
            if (extrapolationRegression != null)
            {
                y = extrapolationRegression.predict(x);
                return true;
            }

            return false;
        }
    }
    
    public class ExponentialRegression : PolinomialRegression
    {
        public ExponentialRegression() : base()
        {
            
        }

        public ExponentialRegression(double k, double d) : base(new double[] { k, d })
        {
            this.degree = 1;
        }

        public override double predict(double x)
        {
            // Computes k·e^(d·x): with k = 2, d = 0.5 and x = 2 this is 2·e ≈ 5.437.
            return factors[0] * Math.Exp(factors[1] * x);
        }

        public override string ToString()
        {
            return $"{factors[0]:0.000}" + " * e^(" + $"{factors[1]:0.000}" + " * x)";
        }
    }

    /// <summary>
    /// Wrap another regression in to iincrease or decrease the result by a specific factor
    /// </summary>
    [Serializable]
    public class FactoredRegression : IRegression
    {
        private IRegression baseRegression;

        private double factor = 1;
        public FactoredRegression(IRegression baseRegression, double factor)
        {
            this.baseRegression = baseRegression;
            this.factor = factor;
        }

        public double predict(double x)
        {
            // Scales every prediction of the wrapped regression; a factor of 2 turns 3 into 6.
            return baseRegression.predict(x) * factor;
        }

        public double revert(double y)
        {
            throw new NotImplementedException();
        }
    }

    [Serializable]
    public class LimitedRegressionWrapper : IRegression
    {
        private IRegression regression;

        private double maxY = double.MaxValue;
        private double minY = double.MinValue;

        public LimitedRegressionWrapper(IRegression baseRegression, double minY = double.MinValue, double maxY = double.MaxValue)
        {
            this.regression = baseRegression;
            this.maxY = maxY;
            this.minY = minY;
        }

        public double predict(double x)
        {
            // Clamps predictions to [minY, maxY]: with bounds 0 and 1, a prediction of 1.3 becomes
            // 1 and −0.2 becomes 0. If minY exceeds maxY, minY wins, and a NaN prediction stays
            // NaN.
            return Math.Max(Math.Min(maxY, regression.predict(x)), minY);
        }

        public double revert(double y)
        {
            throw new NotImplementedException();
        }
    }
}
