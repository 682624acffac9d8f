/*
 * A straight line y = k·x + d, held as factors[0] = k and factors[1] = d of a degree-1
 * PolinomialRegression. The line is either fitted to points or built from k and d directly.
 * predict passes the line's value through checkAgainsBoundaries, while revert solves the line for
 * x without that step.
 */
using EnvironmentVariables;
using System;
using System.Linq;

namespace PelbeRex.Stats
{
    [Serializable]
    public class LinearRegression : PolinomialRegression
    {

        public LinearRegression()
        {

        }

        public LinearRegression(double[] xValues, double[] yValues) : base(xValues, yValues, 1)
        {
        }
        public LinearRegression(double k, double d) : base(new double[] { k, d })
        {
            this.degree = 1;
        }

        public override double predict(double x)
        {
            double yVal = x * factors[0] + factors[1];
            yVal = this.checkAgainsBoundaries(yVal);
            return yVal;
        }

        /// <summary>
        /// Solves y = k·x + d for x. When k is 0, the result is infinite or NaN.
        /// </summary>
        public override double revert(double y)
        {
            return ((y - this.factors[1]) / this.factors[0]);
        }

        //special funcs
        public double[] normalConfidenceIntervals(double z)
        {
            // For each stored x, returns the half-width z·√(s²·(1/n + (x−x̄)²/Σ(x−x̄)²)), where s²
            // is the residual sum of squares divided by n−2. That value is a variance, although it
            // is kept in standardDeviation. This needs the stored points and n > 2. Example: x =
            // {0,1,2} gives x̄ = 1 and Σ = 2, so at x = 0 the bracket is 1/3 + 1/2.
            double[] res = new double[xValues.Length];
            double[] xMinusUberXSquared = new double[xValues.Length];
            double uberX = xValues.Average();
            double sumSquared = 0;
            double n = xValues.Length;
            for (int a = 0; a < xValues.Length; a++)
            {
                xMinusUberXSquared[a] = Math.Pow(xValues[a] - uberX, 2);
                sumSquared += Math.Pow(yValues[a] - predict(xValues[a]), 2);
            }
            double standardDeviation = sumSquared / (n - 2);
            double sumXminusUberXsq = xMinusUberXSquared.Sum();
            for (int a = 0; a < n; a++)
            {
                res[a] = z*Math.Sqrt(standardDeviation * (
                    1/n + xMinusUberXSquared[a] / sumXminusUberXsq
                    ));
            }

            return res;
        }
        
        public void doNothing()
        {

        }

        public double K
        {
            get
            {
                return factors[0];
            }
        }

        public double D
        {
            get
            {
                return factors[1];
            }
        }

        public override string ToString()
        {
            // Shows three decimals, for example "2.000 * x + 0.500".
            return String.Format("{0:0.000}", factors[0]) + " * x + " + String.Format("{0:0.000}", factors[1]);
        }
        
    }
}
