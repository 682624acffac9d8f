/*
 * Estimates p-values, q-values, error counts and posterior error probabilities for target scores
 * against decoy scores. Decoy scores form the null sample, and an APvalueEstimator (a normal fit
 * by default) gives each target a p-value. calcQvaluesFromPvalues then estimates the null count
 * from those p-values with a fixed lambda, ranks targets by descending score and fills an
 * FDRResult whose arrays are indexed like the target list. doCalculatePEP afterwards fills the
 * same result's pep array from kernel densities of subsampled target and decoy scores, so it reads
 * the null count set by the q-value step.
 */
using PelbeRex.Stats.KernelEstimator.BandwithEstimation;
using PelbeRex.Stats;
using EnvironmentVariables;
using MathNet.Numerics.Interpolation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace PelbeRex.Stats
{
    public static class QValue
    {
        public static List<double> calcPValuesFromNull(List<Observation> observations, APvalueEstimator pvalueEstimator = null)
        {
            // The nulls are the decoy scores, but p-values are returned for every observation,
            // decoys included, in the observations' order.
            return QValue.calcPvalueFromNullDist(observations.Where(obs => obs.classification == Classification.Decoy).Select(observation => observation.CScore).ToList(), observations.Select(observation => observation.CScore).ToList(), pvalueEstimator);
        }
        /// <summary>
        /// this computes the qvalues of the target dataset depending on the calculated enriched decoy foreground of decoys and nulldistributions.
        /// </summary>
        public static FDRResult calcQValuesFromNull(List<Observation> observations, double lambda = 0.4, APvalueEstimator pValueEstimator = null, bool calculatePEP = false)
        {
            // Both lists keep the observations' order, so index i of targetCScores, of the
            // p-values and of every result array refers to the same target observation.
            List<double> decoyCScores = observations.Where(obs => obs.classification == Classification.Decoy).Select(observation => observation.CScore).ToList();
            List<double> targetCScores = observations.Where(obs => obs.classification == Classification.NoDecoy).Select(observation => observation.CScore).ToList();

            List<double> pvals = calcPvalueFromNullDist(decoyCScores, targetCScores, pValueEstimator);
            FDRResult result = calcQvaluesFromPvalues(pvals, targetCScores, lambda);

            if (calculatePEP)
            {
                doCalculatePEP(observations, decoyCScores, targetCScores, result, null, null);
            }

            return result;
        }

        public static void doCalculatePEP(List<Observation> observations, List<double> decoyCScores, List<double> targetCScores, FDRResult result, KernelPValueEstimator pvalueEstimatorTarget, KernelPValueEstimator pvalueEstimatorDecoy)
        {
            List<double> shuffledTargetCScores = new List<double>(targetCScores);
            List<double> shuffledDecoyCScores = new List<double>(decoyCScores);
            shuffledTargetCScores.Shuffle();
            // Both samples are shuffled and cut to at most 5000 scores, so each kernel estimator
            // is built from at most that many; the full lists stay as they are for the ordering
            // below.
            shuffledTargetCScores = shuffledTargetCScores.Take(Math.Min(5000, shuffledTargetCScores.Count)).ToList();
            shuffledDecoyCScores.Shuffle();
            shuffledDecoyCScores = shuffledDecoyCScores.Take(Math.Min(5000, shuffledDecoyCScores.Count)).ToList();

            pvalueEstimatorTarget = pvalueEstimatorTarget == null ? new KernelPValueEstimator() : pvalueEstimatorTarget;
            pvalueEstimatorDecoy = pvalueEstimatorDecoy == null ? new KernelPValueEstimator() : pvalueEstimatorDecoy;


            KernelEstimator.DensityEstimator_Composite decoyEstimator = pvalueEstimatorDecoy.getDistribution(shuffledDecoyCScores.ToArray());
            KernelEstimator.DensityEstimator_Composite targetEstimator = pvalueEstimatorTarget.getDistribution(shuffledTargetCScores.ToArray());

            // The index from Select counts only NoDecoy observations, matching targetCScores, and
            // each parallel task writes only its own pep slot.
            Parallel.ForEach(observations.Where(o => o.classification == Classification.NoDecoy).Select((o, i) => new Tuple<Observation, int>(o, i)).ToList(), o =>
            {
                calculatePEPForObservation(o, result, decoyEstimator, targetEstimator);
            });

            // Target indices ordered from highest to lowest score; NaN entries stay NaN and are
            // passed over.
            List<int> order = targetCScores.Select((x, i) => new KeyValuePair<double, int>(x, i)).Where(x => !double.IsNaN(result.pep[x.Value])).OrderByDescending(x => x.Key).Select(x => x.Value).ToList();

            // Example: pep values in descending score order 0.1, 0.05, 0.3 become 0.1, 0.1, 0.3.
            for (int i = 1; i < order.Count; i++)
            {
                // Forces PEP never to fall as the score drops.
                result.pep[order[i]] = Math.Max(result.pep[order[i]], result.pep[order[i - 1]]);
            }
        }

        private static void calculatePEPForObservation(Tuple<Observation, int> entry, FDRResult result, KernelEstimator.DensityEstimator_Composite decoyEstimator, KernelEstimator.DensityEstimator_Composite targetEstimator)
        {
            Observation o = entry.Item1;
            int i = entry.Item2;

            // The decoy density is scaled by the estimated null count numFalse and the target
            // density by result.n; their ratio, capped at 1, is the PEP.
            double targetP = targetEstimator.density(o.CScore) * result.n;
            double decoyP = decoyEstimator.density(o.CScore) * result.numFalse;
            // A zero, NaN or infinite target density gives no usable ratio, so the entry is set to
            // NaN and the monotone pass skips it.
            if (targetP > 0 && !double.IsNaN(targetP) && !double.IsInfinity(targetP))
            {
                result.pep[i] = Math.Min(1, decoyP / targetP);
            }
            else
            {
                result.pep[i] = double.NaN;
            }
        }

        /// <summary>
        /// calculates q-value resulting from pvalues of the target distribution.
        /// </summary>
        public static FDRResult calcQvaluesFromPvalues(List<double> pValsNoDecoy, List<double> cScoresNoDecoy, double lambda)
        {
            //abort when no pvals were given
            if (pValsNoDecoy == null || !pValsNoDecoy.Any())
            {
                // A null or empty p-value list yields an empty result with no further work.
                return new FDRResult(0);
            }

            //actually estimate count of true hypotheses
            double c = estimateNullCountUsingFixedLambda(pValsNoDecoy, lambda);

            //sort cScore positions by descending order
            List<KeyValuePair<double, int>> cScoreOrder = cScoresNoDecoy.Select((cScore, i) => new KeyValuePair<double, int>(cScore, i)).OrderBy(cScore => cScore.Key).ToList();
            // OrderBy is stable, so after Reverse tied scores appear in reverse index order.
            cScoreOrder.Reverse();

            double[] sortedCScores = cScoresNoDecoy.ToArray();
            Array.Sort(sortedCScores);
            Array.Reverse(sortedCScores);
            int[] cScoreArray = cScoreOrder.Select(cScore => cScore.Value).ToArray();
            // Ranks come from a separately sorted copy, and a tie shares the rank of its last
            // position, e.g. scores 5, 3, 3, 1 give ranks 1, 3, 3, 4.
            uint[] rank = calcCScoreRanks(sortedCScores);

            //result container.
            FDRResult result = new FDRResult(pValsNoDecoy.Count);
            // Truncated for the counts, e.g. c = 37.8 gives numFalse 37, while the q-values use
            // the untruncated c.
            result.numFalse = (int)c;
            result.numTrue = pValsNoDecoy.Count - result.numFalse;

            double lastQVal = double.MinValue;

            //calculate qvalues and related values
            for (int i = 0; i < rank.Length; i++)
            {
                                //correct q-value base on estimated true hypotheses count.
                result.qValues[cScoreArray[i]] = c * pValsNoDecoy[cScoreArray[i]] / rank[i];

                // Positives are the targets scoring at least this high; false positives are the
                // null count times the p-value, and tp, tn and fn follow by subtraction.
                int positive = (int)rank[i];
                int negativ = result.n - positive;

                result.fp[cScoreArray[i]] = (result.numFalse) * pValsNoDecoy[cScoreArray[i]];
                result.tp[cScoreArray[i]] = positive - result.fp[cScoreArray[i]];
                result.tn[cScoreArray[i]] = (result.numFalse) - result.fp[cScoreArray[i]];
                result.fn[cScoreArray[i]] = negativ - result.tn[cScoreArray[i]];

                //Calculate and assign fdr
                double fdr = positive == 0 ? 0 : result.fp[cScoreArray[i]] / positive;
                // Clamped to [0, 1] because fp can exceed the positives, e.g. numFalse 80, p 0.05
                // and rank 2 give fp 4 and an unclamped fdr of 2.
                result.fdr[cScoreArray[i]] = fdr > 1 ? 1 : fdr < 0 ? 0 : fdr;

                //assign sensitivity
                double sensitivity = result.numTrue == 0 ? 0 : result.tp[cScoreArray[i]] / result.numTrue;
                result.sensitivity[cScoreArray[i]] = sensitivity > 1 ? 1 : sensitivity < 0 ? 0 : sensitivity;

                //assign fpr
                result.fpr[cScoreArray[i]] = Math.Min(1, Math.Max(0, result.numFalse == 0 ? 0 : result.fp[cScoreArray[i]] / result.numFalse));

                // sValues hold the running maximum of sensitivity from the highest score down, so
                // they never fall as the threshold is lowered.
                lastQVal = Math.Max(result.sensitivity[cScoreArray[i]], lastQVal); ;
                result.sValues[cScoreArray[i]] = lastQVal;

                result.pValues[cScoreArray[i]] = pValsNoDecoy[cScoreArray[i]];
            }

            //normalize qvalues
            int n = result.qValues.Length - 1;
            // Starting at the lowest score, each q-value is capped at 1 and at the q-value of the
            // next lower score, e.g. 0.02, 0.01, 0.03 in descending score order become 0.01, 0.01,
            // 0.03.
            result.qValues[cScoreArray[n]] = Math.Min(result.qValues[cScoreArray[n]], 1);

            for (int i = n - 1; i >= 0; i--)
            {
                result.qValues[cScoreArray[i]] = Math.Min(Math.Min(result.qValues[cScoreArray[i]], result.qValues[cScoreArray[i + 1]]), 1);
            }

            return result;
        }


        /// <summary>
        /// compute the rank of each pvalue on the sorted pvalue list. The same rank value will be assigned to p-values of the same value equally. The rank will be computed starting from 1.
        /// </summary>
        private static uint[] calcPvalueRanks(double[] sortedPVals)
        {
            uint[] rank = new uint[sortedPVals.Length];
            // Counts the equal values that follow i and adds i + 1, so a tie takes the rank of its
            // last position, e.g. 0.01, 0.02, 0.02, 0.5 give 1, 3, 3, 4.
            for (int i = 0; i < sortedPVals.Length; i++)
            {
                for (int j = i + 1; j < sortedPVals.Length; ++j)
                {
                    if (sortedPVals[j] > sortedPVals[i])
                    {
                        break;
                    }
                    rank[i]++;
                }
                rank[i] += (uint)(i + 1);
            }
            return rank;
        }
        /// <summary>
        /// compute the rank of each cscore on the sorted cscore list. The same rank value will be assigned to cscores of the same value equally. The rank will be computed starting from 1.
        /// </summary>
        private static uint[] calcCScoreRanks(double[] sortedCScores)
        {
            uint[] rank = new uint[sortedCScores.Length];
            for (int i = 0; i < sortedCScores.Length; i++)
            {
                for (int j = i + 1; j < sortedCScores.Length; ++j)
                {
                    // The input is in descending order, so the scan stops at the first strictly
                    // smaller score.
                    if (sortedCScores[j] < sortedCScores[i])
                    {
                        break;
                    }
                    rank[i]++;
                }
                rank[i] += (uint)(i + 1);
            }
            return rank;
        }


        public static double estimateNullCountUsingFixedLambda(List<double> pVals, double lambda)
        {
            // Returns zero for no p-values or for a lambda within 0.0001 of 1, where 1 - lambda
            // would divide by nearly zero.
            if (!pVals.Any() || Math.Abs(1 - lambda - 0) < 0.0001)
            {
                return 0;
            }
            // The null fraction is the share of p-values at or above lambda divided by 1 - lambda,
            // capped at 1; e.g. 48 of 100 at lambda 0.4 give 0.48 / 0.6 = 0.8 and a count of 80.
            double nullRatio = Math.Min((double)pVals.Where(pvalue => pvalue >= lambda).ToList().Count / pVals.Count / (1 - lambda), 1);
            return nullRatio * pVals.Count;
        }

        private static double estimateNullCount(List<double> pVals)
        {
            if (!pVals.Any())
            {
                return 0;
            }
            // Null counts are computed on a lambda grid from 0 to 0.9 in steps of 0.05, and a
            // natural cubic spline through them is evaluated at the largest lambda.
            ReadOnlyCollection<double> lambdas = new ReadOnlyCollection<double>(new List<double>() { 0.0, 0.05, 0.1, 0.15, 0.2, 0.25, 0.3, 0.35, 0.4, .45, .5, .55, .6, .65, .7, .75, .8, .85, .9});
            List<double> pi0s = new List<double>(lambdas.Count);

            foreach (double lambda in lambdas)
            {
                double nullRatio = (double)pVals.Where(pv => pv >= lambda).ToList().Count / pVals.Count / (1 - lambda);
                nullRatio = Math.Min(nullRatio, 1);

                pi0s.Add(nullRatio * pVals.Count);
            }

            CubicSpline estimatedNullRatioInterpolator = MathNet.Numerics.Interpolation.CubicSpline.InterpolateNatural(lambdas, pi0s);
            // 0.9 is itself a knot, so the interpolant returns the count computed at 0.9.
            return estimatedNullRatioInterpolator.Interpolate(lambdas.Max());
        }

        public static List<double> calcPvalueFromNullDist(List<double> nulls, List<double> targets, APvalueEstimator pValueEstimator = null)
        {
            // Without an estimator, the null scores are fitted with a normal distribution.
            pValueEstimator = pValueEstimator == null ? new NormalDistributionPValueEstimator() : pValueEstimator;
            return pValueEstimator.calculatePValues(nulls, targets);
        }

        public static List<Observation> addQValuesToDataset(double[] qVals, List<Observation> observations)
        {
            List<Observation> result = new List<Observation>(observations.Count);
            for (int i = 0; i < observations.Count; i++)
            {
                // Builds new Observation objects that pair each score and class with the q-value
                // at the same index; qVals needs at least observations.Count entries.
                result.Add(new Observation(observations[i].CScore, qVals[i], observations[i].classification));
            }
            return result;
        }
    }
}
