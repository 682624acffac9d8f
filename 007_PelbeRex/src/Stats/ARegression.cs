/*
 * Shared base for one-variable regressions. It keeps the training points, computes R² through the
 * subclass's predict, and turns a regression into pipe-separated text and back. Serialize writes
 * an identifier chosen by runtime type, an optional block of x/y pairs, and the subclass's
 * parameter text in square brackets. ParseRegression reads that layout, passes the bracketed text
 * to the local-regression or polynomial parser according to the identifier, and then reattaches
 * the training points. revert throws unless a subclass overrides it.
 */
using TELVOTROExceptions;
using EnvironmentVariables;
using System;
using System.Linq;
using System.Text;

namespace PelbeRex.Stats
{
    [Serializable]
    public abstract class ARegression : IRegression
    {
        private static string LOCALREGRESSIONID = "LocalReg";
        private static string THEILSENREGRESSIONID = "TheilReg";
        private static string LINEARREGRESSIONID = "LinReg";
        private static string POLINOMREGRESSIONID = "PolyReg";

        private double rSquared;

        protected double[] xValues;
        protected double[] yValues;

        public abstract double predict(double x);

        public ARegression()
        {
        }

        public ARegression(double[] xValues, double[] yValues)
        {
            this.xValues = xValues;
            this.yValues = yValues;
        }

        /// <summary>
        /// Computes R² = 1 − SSres/SStot from the arguments, not the stored points, so predict must
        /// already work. Example: y = {1,2,3} with predictions {1,2,4} gives mean 2, SStot 2, SSres
        /// 1 and R² 0.5. If all y are equal, SStot is 0 and the result is NaN or negative infinity.
        /// </summary>
        public void calcRSquared(double[] xValues, double[] yValues)
        {
            double sumSquared = 0;
            double sumSquared2 = 0;
            double mean = 0;
            for (int i = 0; i < yValues.Length; i++)
            {
                mean += yValues[i];
            }
            mean /= yValues.Length;

            for (int i = 0; i < yValues.Length; i++)
            {
                sumSquared2 += Math.Pow(yValues[i] - mean, 2);
                sumSquared += Math.Pow(yValues[i] - this.predict(xValues[i]), 2);
            }
            this.rSquared = 1 - (sumSquared / sumSquared2);
        }

        public virtual double revert(double y)
        {
            throw new ArithmeticException(this.GetType().Name + " is not revertable!");
        }

        public double getRSquared()
        {
            return rSquared;
        }

        public virtual bool IsValid
        {
            get
            {
                return true;
            }
        }

        public virtual void clearStoredDataPoints()
        {
            this.xValues = null;
            this.yValues = null;
        }

        /// <summary>
        /// A given seed always yields the same sequence of shifts. The stored y values are changed
        /// in place, so yValues must not be null.
        /// </summary>
        public void fudgeWithRandomness(int seed)
        {
            var rand = new Random(seed);
            for (int a = 0; a < yValues.Length; a++)
            {
                // Random.Next(-1, 2) excludes the upper bound, so each y is shifted by -1, 0 or 1.
                yValues[a] = yValues[a] + rand.Next(-1, 2);
            }
        }

        /// <summary>
        /// Serializes the Regression
        /// </summary>
        /// <param name="withTrainingData">Include the training data</param>
        /// <param name="precission">Number of decimals after comma. null = full precission</param>
        /// <returns></returns>
        public string Serialize(bool withTrainingData = true, int? precission = null)
        {
            StringBuilder sb = new StringBuilder();
            string id = RegIdentifier(this);

            // Training data is written only when both arrays exist, are non-empty and have equal
            // lengths; otherwise the flag becomes False and the pair block is left out. The layout
            // is then "LinReg|True|2|x1|y1|x2|y2|[...]" or "LinReg|False|[...]".
            withTrainingData = withTrainingData && (xValues != null && xValues.Length != 0 && yValues != null && yValues.Length == xValues.Length);

            sb.Append(id + "|");
            
            sb.Append(withTrainingData.ToString());
            if (withTrainingData)
            {
                sb.Append("|" + xValues.Length);
                for (int a = 0; a < xValues.Length; a++)
                {
                    sb.Append("|" + ValueToString(xValues[a], precission));
                    sb.Append("|" + ValueToString(yValues[a], precission));
                }
            }
            sb.Append("|[" + serializeRegressionParameter()+"]");

            return sb.ToString();
        }

        /// <summary>
        /// An absent or negative precision writes the value unrounded.
        /// </summary>
        private static string ValueToString(double v, int? precission)
        {
            if (precission.HasValue && precission.Value >= 0)
            {
                return Math.Round(v, precission.Value).ToString();
            }
            return v.ToString();
        }

        /// <summary>
        /// LinearRegression derives from PolinomialRegression, so it must be tested before it, or
        /// linear fits would be tagged PolyReg. Types matched by no test get "n.def.".
        /// </summary>
        private static string RegIdentifier(ARegression reg)
        {
            if (reg is MovingAverageLocalRegression)
            {
                return LOCALREGRESSIONID;
            }
            else if (reg is TheilSenRegression)
            {
                return THEILSENREGRESSIONID;
            }
            else if (reg is LinearRegression)
            {
                return LINEARREGRESSIONID;
            }
            else if (reg is PolinomialRegression)
            {
                return POLINOMREGRESSIONID;
            }
            return "n.def.";
        }

        public double[] getXValues()
        {
            return xValues;
        }

        public double[] getYValues()
        {
            return yValues;
        }

        /// <summary>
        /// Null or empty input returns null. Fields are read in order: id, flag, and, if the flag
        /// is true, a count followed by that many x/y pairs.
        /// </summary>
        public static ARegression ParseRegression(string serializedString)
        {
            ARegression reg = null;
            if (!string.IsNullOrEmpty(serializedString))
            {
                string[] data = serializedString.Split('|');
                int offset = 0;
                string id = data[offset++];
                double[] xValues = null;
                double[] yValues = null;
                if (Boolean.Parse(data[offset++]))
                {
                    int trainingDataSize = int.Parse(data[offset++]);
                    xValues = new double[trainingDataSize];
                    yValues = new double[trainingDataSize];
                    for (int a = 0; a < trainingDataSize; a++)
                    {
                        xValues[a] = data[offset++].SafeParse();
                        yValues[a] = data[offset++].SafeParse();
                    }
                }
                // The parameter text is everything between the first '[' and the last ']', so
                // brackets inside it do not cut it short.
                var start = (serializedString.IndexOf('[') + 1);
                var end = serializedString.LastIndexOf(']');
                var relevant = serializedString.Substring(start, end-start);
                // Only LocalReg has its own parser. Every other identifier, including LinReg and
                // TheilReg, goes to PolinomialRegression.ParseRegression.
                if (id.Equals(LOCALREGRESSIONID))
                {

                    reg = MovingAverageLocalRegression.Parse(relevant);
                } else
                {
                    reg = PolinomialRegression.ParseRegression(relevant);
                }
                // The points read above replace anything the parser set; they are null when the
                // flag was False. MovingAverageLocalRegression.Parse returns null for malformed
                // text, and this assignment then throws NullReferenceException.
                reg.xValues = xValues;
                reg.yValues = yValues;
            }

            return reg;

        }

        protected abstract string serializeRegressionParameter();
    }
}
