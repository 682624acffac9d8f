/*
 * Fits, evaluates, inverts, prints and serializes a polynomial y = f(x) whose coefficients are
 * stored from the highest power down to the constant. The data constructor solves the
 * least-squares normal equations in parse and then calls calcRSquared with the same data. Factors
 * can also be given directly, through setFactors, or by ParseRegression from the pipe-separated
 * text that serializeRegressionParameter writes. predict evaluates the polynomial and clamps the
 * result to the optional bounds set by setMin and setMax; revert handles only the straight-line
 * case itself.
 */
using EnvironmentVariables;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.LinearAlgebra.Double;
using System;
using System.Linq;

namespace PelbeRex.Stats
{
    [Serializable]
    public class PolinomialRegression : ARegression
    {
        /// <summary>
        /// Highest power of x; set to factors.Length - 1 wherever non-null factors are assigned.
        /// </summary>
        protected int degree = 1;
        /// <summary>
        /// Coefficients ordered highest power first: for degree 1, factors[0] is the slope and
        /// factors[1] the intercept.
        /// </summary>
        protected double[] factors;
        protected double rSquared;
        /// <summary>
        /// Flags that switch the bounds on; minValue and maxValue are only used for clamping or
        /// returned once their flag is set.
        /// </summary>
        protected bool minValueSet;
        protected bool maxValueSet;
        protected double minValue = double.MinValue;
        protected double maxValue = double.MaxValue;

        public PolinomialRegression()
        {

        }

        public PolinomialRegression(double[] factors)
        {
            this.factors = factors;
            this.degree = factors.Length - 1;

        }

        public PolinomialRegression(double[] xValues, double[] yValues, int degree)
            : base(xValues, yValues)
        {
            this.degree = degree;
            this.factors = new double[degree + 1];
            this.parse(xValues, yValues);
            this.calcRSquared(xValues, yValues);

        }

        /// <summary>
        /// Parses with an adapted Gaussian normal equation.
        /// </summary>
        /// <param name="xValues"></param>
        /// <param name="yValues"></param>
        protected virtual void parse(double[] xValues, double[] yValues)
        {
            // Design matrix with one row per power and one column per sample. Row degree - i holds
            // x^i, so row 0 holds the highest power and the solved factors come out highest power
            // first.
            double[,] xVectors = new double[this.degree + 1, xValues.Length];
            double[,] yMatrix = new double[1, xValues.Length];

            for (int i = 0; i <= this.degree; i++)
            {
                for (int j = 0; j < xValues.Length; j++)
                {
                    xVectors[this.degree - i, j] = Math.Pow(xValues[j], i);
                    yMatrix[0, j] = yValues[j];
                }
            }
            DenseMatrix xMatrix = DenseMatrix.OfArray(xVectors);
            DenseMatrix xMatrixTransposed = (DenseMatrix)xMatrix.Transpose();
            DenseMatrix yMat = (DenseMatrix)DenseMatrix.OfArray(yMatrix).Transpose();

            // The normal equations (X X^T)^-1 X y yield a (degree + 1) x 1 column; X X^T is only
            // invertible with at least degree + 1 distinct x values.
            var factorsMat = (xMatrix * xMatrixTransposed).Inverse() * xMatrix * yMat;

            for (int i = 0; i <= this.degree; i++)
            {
                factors[i] = factorsMat[i, 0];
            }
        }

        public void setMin(double y)
        {
            this.minValueSet = true;
            this.minValue = y;
        }

        public void setMax(double y)
        {
            this.maxValueSet = true;
            this.maxValue = y;
        }

        public double getMin()
        {
            // NaN signals that no lower bound was set.
            return this.minValueSet ? this.minValue : double.NaN;
        }

        public double getMax()
        {
            return this.maxValueSet ? this.maxValue : double.NaN;
        }

        /// <summary>
        /// new hides the base member of the same name, so which one runs depends on the static type
        /// the call goes through.
        /// </summary>
        public new bool IsMinOrMaxSet()
        {
            return this.minValueSet || this.maxValueSet;
        }

        public override double predict(double x)
        {
            double result = 0;
            double xExponent = 1;
            // Evaluates from the constant upward, raising the power of x each step; e.g. factors
            // {2, 3} and x = 4 give 3 * 1, then 3 + 2 * 4 = 11.
            for (int i = this.factors.Length - 1; i >= 0; i--)
            {
                result = result + factors[i] * xExponent;
                xExponent = xExponent * x;
            }

            result = this.checkAgainsBoundaries(result);
            return result;
        }

        protected double checkAgainsBoundaries(double y)
        {

            // A NaN bound is passed over even when its flag is set, so clamping only applies real
            // limits.
            if (this.minValueSet && !double.IsNaN(this.minValue))
            {
                y = Math.Max(y, this.minValue);
            }

            if (this.maxValueSet && !double.IsNaN(this.maxValue))
            {
                y = Math.Min(y, this.maxValue);
            }

            return y;
        }

        public override double revert(double y)
        {
            // Straight line: solve y = factors[0] * x + factors[1] for x, e.g. y = 11 with {2, 3}
            // gives (11 - 3) / 2 = 4; higher degrees use the base inversion.
            if (this.factors.Length == 2)
            {
                return (y - factors[1]) / factors[0];
            }
            else
            {
                return base.revert(y);
            }

        }

        public override string ToString()
        {
            string result = "y = ";
            string works = "";
            for (int i = 0; i <= this.degree; i++)
            {
                int curDegree = this.degree - i;
                // The leading term keeps its own sign; later terms print their sign as an operator
                // and their absolute value, e.g. {2, -3} prints y = 2.00 * x - 3.00.
                if (i == 0)
                {
                    works = "";
                }
                else if (this.factors[i] > 0)
                {
                    works = " + ";
                }
                else
                {
                    works = " - ";
                }
                result = result + works + String.Format("{0:0.00}", i == 0 ? factors[i] : Math.Abs(factors[i])) + (curDegree == 1 ? " * x" : (curDegree == 0 ? "" : " * x^" + curDegree));
            }
            return result;
        }

        public bool isDefault()
        {
            // True for the identity line y = 1 * x + 0.
            return this.factors.Length == 2 && (factors[0] == 1 && factors[1] == 0);
        }

        public double[] getFactors()
        {
            return factors;
        }

        public virtual void setFactors(double[] factors)
        {
            this.factors = factors;

            // A null array leaves degree at 0 instead of -1.
            if (factors != null)
            {
                this.degree = factors.Length - 1;
            }
            else
            {
                this.degree = 0;
            }
        }

        public bool isValid()
        {
            if (this.factors != null && this.factors.Length != 0)
            {
                bool valid = true;
                // Stops at the first NaN or infinite coefficient; null or empty factors count as
                // invalid.
                for (int i = 0; i < factors.Length && valid; i++)
                {
                    valid &= !double.IsNaN(factors[i]) && !double.IsInfinity(factors[i]);
                }
                return valid;
            }
            return false;
        }

        protected override string serializeRegressionParameter()
        {
            // The format is count|f0|f1|..., e.g. {2, 3} becomes 2|2|3.
            string result = factors.Length.ToString();
            for (int i = 0; i < factors.Length; ++i)
            {
                result += "|" + factors[i].ToString();
            }
            return result;
        }

        public static PolinomialRegression ParseRegression(String s)
        {
            // The leading count field is skipped and the number of coefficients comes from the
            // number of pipe-separated fields, so 2|2|3 yields {2, 3}.
            string[] splits = s.Split('|');
            double[] factors = new double[splits.Length - 1];
            for (int i = 1; i < splits.Length; ++i)
            {
                factors[i - 1] = splits[i].SafeParse();
            }
            return new PolinomialRegression(factors);
        }
    }
}
