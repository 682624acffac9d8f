// Stand-in for Accord.NET (not served by any registry here): only the members this product calls,
// handing the work on to MathNet.Numerics.
using System;
using MathNet.Numerics;
using MathNet.Numerics.Distributions;

namespace Accord.Statistics.Distributions.Univariate
{
    public class NormalDistribution
    {
        private readonly Normal normal;

        public NormalDistribution(double mean, double standardDeviation)
        {
            if (!(standardDeviation > 0))
                throw new ArgumentOutOfRangeException("standardDeviation", "Standard deviation must be positive.");
            normal = new Normal(mean, standardDeviation);
        }

        public double Mean { get { return normal.Mean; } }

        public double StandardDeviation { get { return normal.StdDev; } }

        public double ProbabilityDensityFunction(double x)
        {
            return normal.Density(x);
        }

        public double DistributionFunction(double x)
        {
            return normal.CumulativeDistribution(x);
        }

        /// <summary>
        /// Upper tail P(X > x), computed with erfc so that it does not underflow to 0 far out.
        /// </summary>
        public double ComplementaryDistributionFunction(double x)
        {
            return 0.5 * SpecialFunctions.Erfc((x - normal.Mean) / (normal.StdDev * System.Math.Sqrt(2)));
        }
    }
}

namespace Accord.Math
{
    public static class Special
    {
        public static double Binomial(int n, int k)
        {
            return SpecialFunctions.Binomial(n, k);
        }
    }
}
