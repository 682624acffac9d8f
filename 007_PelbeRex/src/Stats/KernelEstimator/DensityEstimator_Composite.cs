using System;
using System.Collections.Generic;
using System.Linq;

using Accord.Statistics.Distributions.Univariate;

namespace PelbeRex.Stats.KernelEstimator
{
    /// <summary>
    /// CDF estimator using the Accord framework.
    /// Actually it is a mixture model, however due to the naming conventions, admin style, it will be a 'composition'
    /// of stuff you gotta use. Surprised? :P
    /// </summary>
    public class DensityEstimator_Composite
    {
        /// <summary>
        /// One Gaussian per data window, weighted in Ns by the number of points in that window.
        /// </summary>
        NormalDistribution[] dists;
        double[] Ns;
        bool doOutlierCorrection;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">the model training data</param>
        /// <param name="bandwith">the bandwidth to use</param>
        /// <param name="doOutlierCorrection">whether too narrow components are widened</param>
        public DensityEstimator_Composite(double[] data, double bandwith, bool doOutlierCorrection = false)
        {
            this.doOutlierCorrection = doOutlierCorrection;
            train(data, bandwith);
        }

        /// <summary>
        /// Get the PDF value for a specific value x
        /// </summary>
        /// <param name="x">Input value to test its estimated PDF value</param>
        /// <returns>PDF value estimated for the specific input value x</returns>
        public double density(double x)
        {
            double val = 0;
            double n = 0;
            for (int i = 0; i < dists.Length; i++)
            {
                // A weighted mixture: each component counts in proportion to its window size, then
                // the result is divided by the total weight.
                val += dists[i].ProbabilityDensityFunction(x) * Ns[i];
                n += Ns[i];
            }
            val /= n;
            return val;
        }

        /// <summary>
        /// Gets the probability for a specific point x
        /// </summary>
        /// <param name="x">The input value for its probability estimation</param>
        /// <returns>the estimated probability for the specific value x</returns>
        public double DistributionFunction(double x)
        {
            double val = 0;
            double n = 0;
            for (int i = 0; i < dists.Length; i++)
            {
                val += dists[i].DistributionFunction(x) * Ns[i];
                n += Ns[i];
            }
            val /= n;
            return val;
        }

        /// <summary>
        /// Gets the reverse probability for a specific point x
        /// </summary>
        /// <param name="x">The input value for its probability estimation</param>
        /// <returns>the estimated reversed probability for the specific value x</returns>
        public double ComplementaryDistributionFunction(double x)
        {
            double val = 0;
            double n = 0;
            for (int i = 0; i < dists.Length; i++)
            {
                val += dists[i].ComplementaryDistributionFunction(x) * Ns[i];
                n += Ns[i];
            }
            val /= n;
            return val;
        }

        /// <summary>
        /// Slides a window of width bandwith across the sorted data in steps of half the width, so
        /// the windows overlap. Each window with at least two points becomes one Gaussian.
        /// </summary>
        private void train(double[] data, double bandwith)
        {
            // A non-finite or non-positive bandwidth falls back to 1.
            if (double.IsNaN(bandwith) || double.IsInfinity(bandwith) || bandwith <= 0)
                bandwith = 1; //something about 1 Da

            double stepSize = bandwith / 2;

            // these will be the basic gaussians
            double[] rows = new double[data.Length];
            // Copying first keeps the caller's array unsorted.
            Buffer.BlockCopy(data, 0, rows, 0, rows.Length * sizeof(double));
            Array.Sort(rows);

            List<NormalDistribution> dists = new List<NormalDistribution>();
            List<double> Ns = new List<double>();

            // prepare the first one
            double lb = rows[0];
            double ub = lb + bandwith;

            // fast exit
            bool done = false;
            // loop while there is data
            do
            {
                // Complemented insertion points turn misses into the index of the first value at
                // or above the bound.
                int li = Array.BinarySearch(rows, lb);
                int ui = Array.BinarySearch(rows, ub);
                if (li < 0) li = ~li;
                if (ui < 0) ui = ~ui;

                //are we done?
                done = ui >= rows.Length;

                //prepare data
                int len = ui - li;
                try
                {
                    // Too few points in the window: widen it by half a step and try again without
                    // moving lb.
                    if (len <= 1)
                        ub += stepSize;
                    else
                    {
                        double[] row = new double[len];
                        Buffer.BlockCopy(rows, li * sizeof(double), row, 0, len * sizeof(double));
                        BasicNormalDistribution sdist = new BasicNormalDistribution(row);
                        dists.Add(new NormalDistribution(sdist.getMu(), sdist.getSigma()));
                        Ns.Add(row.Length);
                        lb += stepSize;
                        ub = lb + bandwith;
                    }
                }
                catch (Exception)
                {
                    // If the normal fit throws, the window is widened the same way as a sparse
                    // one.
                    ub += stepSize;
                }
            } while (!done);

            // finibus
            this.dists = dists.ToArray();

            // Components narrower than the 5% quantile of all sigmas are widened to that quantile,
            // so a few near-identical points cannot form a spike.
            if (doOutlierCorrection)
            {
                try
                {
                    double q = Stats.quantile(dists.Select(x => x.StandardDeviation).ToArray(), 0.05);
                    for (int i = 0; i < this.dists.Length; i++)
                    {
                        if (this.dists[i].StandardDeviation < q)
                            this.dists[i] = new NormalDistribution(this.dists[i].Mean, q);
                    }
                }
                catch
                {

                }

            }


            // Ns is assigned only after the loop, matching dists index for index.
            this.Ns = Ns.ToArray();
        }
    }
}
