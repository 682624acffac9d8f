/*
 * Adds skewness and kurtosis by overriding initialize. Because the base data constructors call
 * initialize virtually, this override runs in its place during construction, while the (mu, sigma)
 * constructor computes no moments at all.
 */
using System;

namespace PelbeRex
{
    public class ExtendedNormalDistribution : BasicNormalDistribution
    {

        public ExtendedNormalDistribution(double mu, double sigma) : base (mu, sigma)
        {

        }

        public ExtendedNormalDistribution(double[,] values) : base(values)
        {

        }

        public ExtendedNormalDistribution(double[] values) : base(values)
        {

        }

        public ExtendedNormalDistribution(float[,] values) : base(values)
        {

        }

        public ExtendedNormalDistribution(float[] values) : base(values)
        {

        }

        /// <summary>
        /// Makes two passes: weighted mean and n first, then weighted second and fourth central
        /// moments, with m_3 holding the fourth; sigma divides by n, not n−1. Values {1, 2, 3} with
        /// weights 1 give mu=2, sigma≈0.816, skewness 0 and kurtosis (2/3)/(2/3)²=1.5.
        /// </summary>
        protected override void initialize(float[,] values)
        {
            if (values != null)
            {
                this.mu = 0;
                this.n = 0;
                double m_3;
                double m_2;
                for (int i = 0; i < values.GetLength(1); i++)
                {
                    mu += values[1, i] * values[0, i];
                    // Each weight is truncated to an int before it is added to n.
                    n += (int)values[1, i];
                }

                this.mu /= n;

                m_3 = 0;
                m_2 = 0;
                sigma = 0;

                for (int i = 0; i < values.GetLength(1); i++)
                {
                    m_3 += Math.Pow(values[0, i] - mu, 4) * values[1, i];
                    m_2 += Math.Pow(values[0, i] - mu, 2) * values[1, i];
                }
                this.squareSum = m_2;
                this.sigma = Math.Sqrt(m_2 / n);

                m_2 = m_2 / n;
                m_3 = m_3 / n;

                // Each cubed deviation is divided by sigma³ before weighting; the sum is then
                // divided by n.
                this.skewness = 0;
                // calclate skewness
                for (int i = 0; i < values.GetLength(1); i++)
                {
                    skewness += Math.Pow(values[0, i] - mu, 3) / Math.Pow(sigma, 3) * values[1, i];
                }
                this.skewness /= n;

                // calculate kurtosis
                kurtosis = m_3 / (Math.Pow(m_2, 2));
            }
        }


    }
}
