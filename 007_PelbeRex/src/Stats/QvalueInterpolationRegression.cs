/*
 * Maps scores to q-values and back by piecewise interpolation over the pairs given to the
 * constructor. The constructor sorts the pairs with Util.MultiSort, records the score range and
 * drops repeated, non-positive and NaN q-values. It keeps the result both as forward arrays
 * searched by score and, after Invert, as reverse arrays searched by q-value. predict and revert
 * share one interpolate routine, which returns the end values outside the covered range.
 */
using EnvironmentVariables;
using MathNet.Numerics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRex.Stats
{
    public class QvalueInterpolationRegression
    {

        #region Attributes

        public readonly double[] reverseQvalues;
        public readonly double[] reverseCvalues;
        public readonly double[] forwardQvalues;
        public readonly double[] forwardCvalues;
        private double minCScore;
        private double maxCScore;

        #endregion

        #region Constructors 
        public QvalueInterpolationRegression(double[] cscores, double[] qvalues)
        {

            Util.MultiSort(cscores, qvalues);
            // Recorded before duplicates are removed, so the range spans every input score even
            // when the end pairs are dropped.
            this.minCScore = cscores[0];
            this.maxCScore = cscores[cscores.Length - 1];
            //remove duplicates in the qvalues.
            removeDuplicates(ref cscores, ref qvalues);

            this.forwardCvalues = cscores;
            this.forwardQvalues = qvalues;

            this.reverseQvalues = qvalues.Invert().ToArray();
            this.reverseCvalues = cscores.Invert().ToArray();
        }

        #endregion

        #region Properties
        public double MaxQValue
        {
            // The first kept entry, that is, the q-value at the lowest kept score.
            get { return this.forwardQvalues[0]; }
        }

        public double MinQValue
        {
            get { return this.forwardQvalues[this.forwardQvalues.Length - 1]; }
        }

        public double MinCScore
        {
            get { return this.minCScore; }
            set { this.minCScore = value; }
        }

        public double MaxCScore
        {
            get { return this.maxCScore; }
            set { this.maxCScore = value; }
        }

        public int Count
        {
            get { return this.forwardCvalues.Length; }
        }
        #endregion

        private void removeDuplicates(ref double[] cscores, ref double[] qvalues)
        {
            List<double> newCscores = new List<double>();
            List<double> newQValues = new List<double>();

            double oldQVal = double.NaN;

            for (int i = 0; i < cscores.Length; i++)
            {
                // Keeps a pair only if its q-value differs from the last kept one and is positive
                // and not NaN; e.g. q-values 0.3, 0.3, 0.1, 0 keep the first 0.3 and 0.1.
                if (!qvalues[i].Equals(oldQVal) && qvalues[i] > 0 && !double.IsNaN(qvalues[i]))
                {
                    newCscores.Add(cscores[i]);
                    newQValues.Add(qvalues[i]);

                    oldQVal = qvalues[i];
                }
            }

            cscores = newCscores.ToArray();
            qvalues = newQValues.ToArray();
        }

        public double predict(double cscore)
        {

            return interpolate(cscore, this.forwardCvalues, this.forwardQvalues);
        }

        public double revert(double qvalue)
        {
            return interpolate(qvalue, this.reverseQvalues, this.reverseCvalues);
        }
        private static double interpolate(double x, double[] xarray, double[] yarray)
        {
            // BinarySearch needs xarray in ascending order; a miss returns the bitwise complement
            // of the insertion point.
            int index = Array.BinarySearch(xarray, x);
            //insertion point calculation for x under the assumption that it isn't in the array.
            if (index < 0)
            {
                index = ~index;
            }
            // Outside the covered range the nearest end value is returned, e.g. an x below the
            // first entry, or equal to it, gives yarray[0].
            if (index == 0 || index == xarray.Length)
            {
                index = Math.Min(Math.Max(0, index), xarray.Length - 1);
                return yarray[index];
            }
            // get point
            int right = index;
            // Example: xarray 1, 2, 4 and x = 3 give insertion point 2, so the bracket is x0 = 2,
            // x1 = 4.
            int left = right > 0 ? right - 1 : 0;

            double x0 = xarray[left];
            double x1 = xarray[right];

            double y0 = yarray[left];
            double y1 = yarray[right];

            // Equal neighbours would divide by zero, so the left value is used.
            if (x1.Equals(x0))
            {
                return yarray[left];
            }

            return Stats.newtonInterpolation(x, x0, y0, x1, y1);
        }

        public void Export(string path)
        {
            // Writes a tab-separated header and then one line per kept pair in forward order.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(path))
            {
                sw.WriteLine("CScore\tQvalue");
                for (int i = 0; i < this.forwardCvalues.Length; ++i)
                {
                    sw.WriteLine(forwardCvalues[i] + "\t" + forwardQvalues[i]);
                }

                sw.Close();
            }
        }
    }
}
