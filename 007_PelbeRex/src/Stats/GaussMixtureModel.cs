/*
 * Fits a two-component mixture to a histogram given as a 2×m array, with bin positions in row 0
 * and counts in row 1. train picks seed columns if none were supplied and builds each starting
 * component from its part of the histogram. It then runs 20 expectation–maximization rounds. Each
 * round splits every bin between the two components and refits both components' mean and spread,
 * along with the mixing weight alpha. train replaces componentModels[0] and [1] on every round.
 */
using System;

namespace PelbeRex.Stats
{
    public class GaussMixtureModel
    {
        // data[0] intensities, data[1] counts
        float[,] data;
        // optional preextracted seeds for information about datapoint-clusters
        int[] seeds = null;
        // widely known as h(x)
        BasicNormalDistribution[] componentModels;
        private int components = 1;
        // w_i == alpha
        float[] weights;


        /// <summary>
        /// Sorts the caller's seed array in place. The array must hold exactly two column indices,
        /// because its length becomes the component count.
        /// </summary>
        public GaussMixtureModel(float[,] data, int[] seeds) : this(data, seeds.Length)
        {
            Array.Sort(seeds);
            this.seeds = seeds;
        }

        public GaussMixtureModel(float[,] data, int components)
        {
            // train fits exactly two components, component 0 and component 1.
            if (components != 2)
                throw new ArgumentException("The mixture model fits two components, not " + components);
            this.data = data;
            this.components = components;
            componentModels = new BasicNormalDistribution[this.components];
            weights = new float[this.components];
        }

        public void train()
        {
            if (seeds == null)
            {
                determineSeeds();
            }
            buildInitialDistributions();

            float alpha = 0.5f;
            float[] r = new float[data.GetLength(1)];

            // Expectation Maximization Algorithm - use iterative processing, since a stable solution rises by iteration over training data (doesnt it?)
            for (int a = 0; a < 20; a++)
            {
                float nomCor = 0, denomCor = 0;
                float nomTar = 0, denomTar = 0;
                float normTmp = 0;

                for (int c = 0; c < data.GetLength(1); c++)
                {
                    // r[c] is the share of bin c given to component 1: alpha·f₁ / ((1−alpha)·f₀ +
                    // alpha·f₁). Each sum weights the bin position by its count, so muCor and
                    // muTar are count-weighted means using 1−r and r.
                    r[c] = (alpha * (float)componentModels[1].f(data[0, c])) / (((1 - alpha)) * (float)componentModels[0].f(data[0, c]) + alpha * (float)componentModels[1].f(data[0, c]));
                    nomCor += (1 - r[c]) * (data[1, c] * data[0, c]);
                    nomTar += (r[c]) * (data[1, c] * data[0, c]);
                    denomCor += (1 - r[c]) * data[1, c];
                    denomTar += (r[c]) * data[1, c];
                    normTmp += data[1, c];
                }

                // A component that receives no weight has a denominator of 0 and gets a NaN mean.
                float muCor = nomCor / denomCor;
                float muTar = nomTar / denomTar;

                nomCor = 0;
                nomTar = 0;

                for (int c = 0; c < data.GetLength(1); c++)
                {
                    nomCor += (1 - r[c]) * ((data[0, c] - muCor) * (data[0, c] - muCor)) * data[1, c];
                    nomTar += (r[c]) * ((data[0, c] - muTar) * (data[0, c] - muTar)) * data[1, c];
                }


                // Spreads are square roots of the count-weighted variances around the new means,
                // reusing the same denominators.
                float sigmaCor = (float)Math.Sqrt(nomCor / denomCor);
                float sigmaTar = (float)Math.Sqrt(nomTar / denomTar);

                // The new alpha is the fraction of all counts assigned to component 1. For
                // example, denomTar 600 out of normTmp 1000 gives 0.6.
                alpha = denomTar / normTmp;

                componentModels[0] = new BasicNormalDistribution(muCor, sigmaCor);
                componentModels[1] = new BasicNormalDistribution(muTar, sigmaTar);



            }
        }

        /// <summary>
        /// Sums the base-10 log of the mixture value at each bin position, weighted by that bin's
        /// count, under the current components and the given weight.
        /// </summary>
        private float getLogLikelihood(float[] responsibilities, float weight)
        {
            float ret = 0;
            for (int b = 0; b < responsibilities.Length; b++)
            {
                ret += (float)Math.Log10((1-weight) * (float)componentModels[0].P(data[0, b]) + weight * (float)componentModels[1].P(data[0, b])) * data[1, b];
            }

            return ret;
        }

        private void determineSeeds()
        {
            // Places seeds at evenly spaced columns. For 38 columns and 2 components, step is 12
            // and the seeds are {12, 24}.
            int step = data.GetLength(1) / (components + 1);
            seeds = new int[components];
            for (int a = 1; a <= components; a++)
            {
                seeds[a-1] = step * a;
            }
        }

        private void buildInitialDistributions()
        {
            // mgiht better be sorted (if not sorted by intensity)
            float[][,] workaround = new float[components][,];
            for (int subsetid = 0; subsetid < components; subsetid++)
            {
                // Each subset runs from the midpoint with the previous seed to the midpoint with
                // the next seed, and the first and last subsets reach the array ends. With seeds
                // {12, 24} and 38 columns, subset 0 covers columns 0–18 and subset 1 covers
                // columns 18–37.
                int start = (subsetid == 0 ? 0 : (seeds[subsetid - 1] + seeds[subsetid]) >> 1);
                int end = (subsetid == components-1 ? data.GetLength(1)-1 : (seeds[subsetid+1] + seeds[subsetid]) >> 1);
                // A float[2,m] array is stored row by row, so row 0 starts at byte 0 and row 1 at
                // byte m·4. The two block copies take the subset's columns from each row at those
                // offsets.
                workaround[subsetid] = new float[2, end - start + 1];
                // intensities
                Buffer.BlockCopy(data, start * sizeof(float), workaround[subsetid], 0, workaround[subsetid].GetLength(1) * sizeof(float));
                //counts
                Buffer.BlockCopy(data, (data.GetLength(1) + start) * sizeof(float), workaround[subsetid], (workaround[subsetid].GetLength(1)) * sizeof(float), workaround[subsetid].GetLength(1) * sizeof(float));

                componentModels[subsetid] = new BasicNormalDistribution(workaround[subsetid]);

                // weights gets an equal split here, while train uses its own alpha, which starts
                // at 0.5.
                weights[subsetid] = 1f / components;
            }
        }

        /// <summary>
        /// Sample entry point that trains a two-component model on a fixed 38-bin histogram.
        /// </summary>
        public static void Main(string[] args)
        {
            GaussMixtureModel gmm = new GaussMixtureModel(new float[,] {
                { 42.37962f,
                      42.4365f,
                      42.49338f,
                      42.55025f,
                      42.60713f,
                      42.66402f,
                      42.7209f,
                      42.77777f,
                      42.83465f,
                      42.89153f,
                      42.94842f,
                      43.0053f,
                      43.06217f,
                      43.11905f,
                      43.17593f,
                      43.23281f,
                      43.28968f,
                      43.34657f,
                      43.40345f,
                      43.46033f,
                      43.51722f,
                      43.57409f,
                      43.63097f,
                      43.68785f,
                      43.74473f,
                      43.80162f,
                      43.85848f,
                      43.91537f,
                      43.97225f,
                      44.02913f,
                      44.08602f,
                      44.14288f,
                      44.19977f,
                      44.25665f,
                      44.31353f,
                      44.3704f,
                      44.42728f,
                      44.48417f},
                { 82,
                  112,
                  186,
                  315,
                  385,
                  572,
                  854,
                  1041,
                  1050,
                  1167,
                  1149,
                  1355,
                  1531,
                  1417,
                  1452,
                  1261,
                  725,
                  510,
                  478,
                  482,
                  605,
                  770,
                  759,
                  1057,
                  886,
                  842,
                  723,
                  660,
                  354,
                  250,
                  186,
                  209,
                  178,
                  208,
                  218,
                  102,
                  112,
                  82 }
            }, 2);
            gmm.train();
        }
    }
}
