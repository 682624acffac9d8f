/*
 * Computes a ratio of two classification counts along the observations sorted by CScore, and
 * returns new observations carrying it in the input order. The private constructor keeps the class
 * from being instantiated outside itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRex.Stats
{
    public class FDR
    {
        public const double LAMBDA = 0.4;

        private FDR()
        {
        }


        /// <summary>
        /// Calcualtes the FDR for the given observations
        /// </summary>
        /// <param name="observationList">
        /// List of Observations wich store the cscore and the classification
        /// </param>
        /// <returns>
        /// Observation List containing the calculated FDRs
        /// </returns>
        public static List<Observation> CalculateFDR(List<Observation> observationList)
        {
            if (observationList == null || observationList.Count == 0)
            {
                return observationList;
            }

            // Counts the observations classified NoDecoy; all remaining observations make up
            // NumberOfNonDecoys.
            double NumberOfDecoys = observationList.Where(obs => obs.classification == Classification.NoDecoy).ToList().Count;
            double NumberOfNonDecoys = observationList.Count - NumberOfDecoys;
            List<KeyValuePair<Observation, int>> sortedObservationList = new List<KeyValuePair<Observation, int>>();

            try
            {
                // Each observation is paired with its original index before sorting so that its
                // result can be put back at the same position; ties in CScore are ordered by
                // classification.
                sortedObservationList = observationList
                    .Select((observation, i) => new KeyValuePair<Observation, int>(observation, i ))
                    .OrderBy(observation => observation.Key.CScore)
                    .ThenBy(obs => obs.Key.classification).ToList();
            } catch(Exception e)
            {
                Console.WriteLine(e);
            }

            double[] fdrs = new double[sortedObservationList.Count];
            fdrs[0] = NumberOfNonDecoys / NumberOfDecoys;

       
            // Before position i, the item at i−1 is taken out of one counter according to its
            // classification, and each value is capped by the previous one, so values never rise
            // along the sorted order. Sorted [Decoy, NoDecoy, NoDecoy] gives 1/2=0.5, then 0/2=0,
            // then 0/1=0.
            for (int i = 1; i < sortedObservationList.Count; i ++)
            {
                // decrement from 1 so the first item will not equal
                if (sortedObservationList[i - 1].Key.classification == Classification.Decoy)
                {
                    NumberOfNonDecoys--;
                } else
                {
                    NumberOfDecoys--;
                }
                double temp = NumberOfNonDecoys / NumberOfDecoys;
                fdrs[i] = Math.Min(temp, fdrs[i - 1]);
            }

            // Readd to observation List
            Observation[] newobservations = new Observation[sortedObservationList.Count];
            for (int i = 0; i < sortedObservationList.Count; i ++)
            {
                // Builds new Observation objects with the computed value as the second argument
                // instead of writing to the inputs.
                newobservations[sortedObservationList[i].Value] = new Observation(sortedObservationList[i].Key.CScore, fdrs[i], sortedObservationList[i].Key.classification);
            }

            return newobservations.ToList();
        }

        public static APvalueEstimator getDefaultPValueEstimator(double bandWidthFactor)
        {
            return new KernelPValueEstimator(bandWidthFactor);
        }
    }
}
