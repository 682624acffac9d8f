/*
 * Declares what every p-value estimator supplies: a name, which ToString also returns, p-values
 * for target scores against a null sample, and densities at given points, with or without training
 * points.
 */
using System.Collections.Generic;

namespace PelbeRex.Stats
{
    public abstract class APvalueEstimator
    {
        public abstract string getName();
        public abstract List<double> calculatePValues(List<double> nulls, List<double> targets);
        protected APvalueEstimator()
        {
        }

        public override string ToString()
        {
            return getName();
        }

        public abstract double[] getDensity(double[] x);
        public abstract double[] getDensity(double[] x, double[] trainingX);
    }
}
