/*
 * Models a normal distribution from a given mean and deviation, or estimates one from data. Each
 * data constructor builds a 2×m float array, with row 0 holding values and row 1 their weights,
 * and passes it to the virtual initialize, which a subclass may override. P standardizes x through
 * getZ and feeds the result to a polynomial CDF approximation; getDensity subtracts two P values.
 */
using System;
using System.Linq;

namespace PelbeRex
{
    /// <summary>
    /// this distribution does only store essential parameters like mu and sigma
    /// all corresponding values e.g. f, F or Q are not pre-stored
    /// </summary>
    public class BasicNormalDistribution
    {
        /// <summary>
        /// Source of ones for the float[] constructor's weight row, copied from in chunks of at
        /// most 22.
        /// </summary>
        private static float[] onesF = new float[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

        /// <summary>
        /// Standard-normal z thresholds: P of a standard distribution gives about 0.95, 0.975 and
        /// 0.99 at 1.65, 1.96 and 2.33.
        /// </summary>
        public static readonly double CONF95 = 1.65;
        public static readonly double CONF97_5 = 1.96;
        public static readonly double CONF99 = 2.33;

        protected double mu;
        protected double sigma;
        protected double n;

        protected double skewness;
        protected double kurtosis;
        protected double squareSum;

        /// <summary>
        /// constructor.
        /// takes the bare essentials of information necessary
        /// </summary>
        /// <param name="mu">
        /// mean of the distribution
        /// </param>
        /// <param name="sigma">
        /// standard deviation of the distribution
        /// </param>
        public BasicNormalDistribution(double mu, double sigma)
        {
            this.mu = mu;
            this.sigma = sigma;
        }

        public BasicNormalDistribution(double[,] values)
        {
            float[,] copyvalues = new float[2, values.GetLength(1)];
            for (int i = 0; i < values.GetLength(1); i++)
            {
                copyvalues[0, i] = (float)values[0, i]; // x
                copyvalues[1, i] = (float)values[1, i]; // n    
            }
            initialize(copyvalues);
        }

        public BasicNormalDistribution(double[] values)
        {
            int len = values.Length;

            float[,] copyValues = new float[2, len];
            for (int i = 0; i < len; i++)
            {
                copyValues[1, i] = 1;
                copyValues[0, i] = (float)values[i];
            }

            initialize(copyValues);
        }

        public BasicNormalDistribution(float[,] values)
        {
            initialize(values);
        }

        public BasicNormalDistribution(float[] values)
        {
            int len = values.Length;

            float[,] copyValues = new float[2, len];
            
            int BlockSize = len;
            int blocklength = Math.Min(BlockSize, onesF.Length);
            int progress = 0;
            int iterations = 0;
            while (progress < BlockSize)
            {
                // BlockCopy offsets are in bytes and the 2D array is row-major, so row 1 starts at
                // element len. For len 30 the loop copies 22 ones, then 8, and stops; for len 0 it
                // copies nothing.
                Buffer.BlockCopy(onesF, 0, copyValues, (len + progress) * (sizeof(float)), blocklength * sizeof(float));
                progress += blocklength;
                blocklength = Math.Min(blocklength, BlockSize - progress);
                iterations++;
            }

            Buffer.BlockCopy(values, 0, copyValues, 0, len * sizeof(float));

            initialize(copyValues);
        }

        /// <summary>
        /// Single-pass weighted update; a null array leaves every field at its default. For values
        /// {2, 4} with weights 1, the first step gives n=1, mu=2, M2=0 and the second gives n=2,
        /// mu=3, M2=2, so sigma=√2≈1.414.
        /// </summary>
        protected virtual void initialize(float[,] values)
        {
            if (values != null)
            {
                /*
                 * smart calculation
                 * this calculation reduces summation error with a running construct
                 */
                double n = 0;
                double mu = 0;
                double M2 = 0;
                for (int i = 0; i < values.GetLength(1); i++)
                {
                    // A weight of 0 or less adds 1e-06 instead, so n is positive before the
                    // division on the next lines, while the mean update still uses the raw weight.
                    n += Math.Max(1e-06f, values[1, i]);
                    double delta = values[0, i] - mu;
                    mu += delta * values[1, i] / n;
                    M2 += delta * (values[0, i] - mu) * values[1, i];
                }


                this.mu = mu;
                this.n = n;
                this.squareSum = M2;
                // Sample deviation over n−1, rounded through float; a single point of weight 1
                // gives 0/0, i.e. NaN.
                this.sigma = (float)Math.Sqrt(M2 / (n - 1));
            }
        }


        public double P(double x)
        {
            double z = getZ(x);
            return normal_cdf(z);
        }


        public double f(double x)
        {
            return 1 / (sigma * Math.Sqrt(2 * Math.PI)) * Math.Exp(-0.5 * Math.Pow(((x - mu) / sigma), 2));
        }

        /// <summary>
        /// Returns the probability between left and right, which is negative when left exceeds
        /// right.
        /// </summary>
        public double getDensity(double left, double right)
        {
            return P(right) - P(left);
        }

        public double getZ(double x)
        {
            return (x - mu) / sigma;
        }

        /// <summary>
        /// Halves a polynomial in |z| raised to −16 to get the upper tail, then mirrors the result
        /// for negative z. At z=0 the tail is 0.5, t=0.5, and the else branch returns 1−0.5=0.5.
        /// </summary>
        private double normal_cdf(double z)
        {
            double x = z > 0 ? z : -z;// == Math.Abs(z);
            double t = 1.0 - Math.Pow((1 + x * (0.04986734 + x * (0.0211410061 + x * (0.0032776263 + x * (0.0000380036 + x * (0.0000488906 + x * 0.000005383))))))
                    , -16) / 2;
            x = z > 0 ? t : 1 - t;
            return x;
        }

        public double getMu() { return mu; }
        public double getSigma() { return sigma; }
        public double getSkewness() { return skewness; }
        public double getKurtosis() { return kurtosis; }

        /// <summary>
        /// Skewness and kurtosis stay 0 here unless a subclass's initialize sets them.
        /// </summary>
        public double[] getMoments() { return new double[] { mu, sigma, skewness, kurtosis }; }

        public double getSquareSum() { return squareSum; }
        public double getN() { return n; }
    }
}
