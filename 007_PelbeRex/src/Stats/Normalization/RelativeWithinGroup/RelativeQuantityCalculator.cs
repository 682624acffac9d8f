using CachingFramework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRex.Stats.Normalization.RelativeWithinGroup
{
    /// <summary>
    /// Normalization caclculator for relevant factorized blocks for group quantification.
    /// 
    /// Use Cases: module -> Transitions to Precursor to retention Time
    /// set (a,b) in a single run
    /// will normalize all precusors to the upper quantile of an identified immutable set.  
    /// </summary>
    public class RelativeQuantityCalculator<T, K>
        where T : IComparable
        where K : IComparable
    {

        bool longKey;
        String valueType;
        bool recalculate;
        List<T> rankOrderedTransitionList;
        
        double baseQuantity = Double.NaN;

        Dictionary<T, List<double>> entityHash = new Dictionary<T, List<double>>();
        Dictionary<K, Dictionary<T, double>> masterNormalizedQuantityDictionary = new Dictionary<K, Dictionary<T, double>>();
        Dictionary<K, List<IGroupEntry<T, K>>> groupEntityValues = new Dictionary<K, List<IGroupEntry<T, K>>>();
        
        /// <summary>
        /// The group with the fewest missing keys; every other group is scaled against it.
        /// </summary>
        K templateKey;
        double normalizedPeakSum = Double.NaN;

        public RelativeQuantityCalculator(String valueType = null, bool recalculate = true)
        {
            this.valueType = valueType;
            this.recalculate = recalculate;
        }


        public void setNormalizedBasePeak(List<IGroup<T, K>> entityList)
        {
            if (entityList != null && entityList.Count > 0)
            {
                normalizedPeakSum = 0;
                initializeGroups(entityList);
                assignTemplateGroup();
                calculateBaseQuantity();
            }
        }

        public void setNormalizedBasePeak(List<List<IGroup<T, K>>> entityGroupList)
        {
            if (entityGroupList != null && entityGroupList.Count > 0 )
            {
                normalizedPeakSum = 0;
                initializeGroups(entityGroupList);
                assignTemplateGroup();
                calculateBaseQuantity();
            }
        }


        /// <summary>
        /// Keys here use the short grouping key. Entities with no stored value get 0 rather than
        /// NaN, so they still take part in the summary.
        /// </summary>
        public Dictionary<T, double> getScaledRefinedRelativeQuantity(List<IGroup<T, K>> entityList, IGroupPelbeRex refine)
        {

            Dictionary<T, List<double>> normalizedQuantityDictionary = new Dictionary<T, List<double>>();

            foreach (IGroup<T,K> entity in entityList)
            {
                double relativeQuantity = getRelativeQuantity(entity);

                if (!double.IsNaN(relativeQuantity))
                {
                    List<double> quantityList;
                    if (normalizedQuantityDictionary.TryGetValue(entity.getEntityGroupingKey(false), out quantityList))
                    {
                        quantityList.Add(relativeQuantity);
                    }
                    else
                    {
                        quantityList = new List<double>();
                        quantityList.Add(relativeQuantity);
                        normalizedQuantityDictionary.Add(entity.getEntityGroupingKey(false), quantityList);
                    }
                }
            }

            return getScaledRefinedRelativeQuantity(normalizedQuantityDictionary, refine);
        }



        public Dictionary<T, double> getScaledRefinedRelativeQuantity(List<List<IGroup<T, K>>> entityGroupList, IGroupPelbeRex refine)
        {

            Dictionary<T, List<double>> normalizedQuantityDictionary = new Dictionary<T, List<double>>();

            foreach (List< IGroup<T, K>> groupedEntities in entityGroupList) 
            {
                foreach (IGroup<T, K> entity in groupedEntities)
                {
                    double relativeQuantity = getRelativeQuantity(entity);

                    if (!double.IsNaN(relativeQuantity))
                    {
                        List<double> quantityList;
                        if (normalizedQuantityDictionary.TryGetValue(entity.getEntityGroupingKey(true), out quantityList))
                        {
                            quantityList.Add(relativeQuantity);
                        }
                        else
                        {
                            quantityList = new List<double>();
                            quantityList.Add(relativeQuantity);
                            normalizedQuantityDictionary.Add(entity.getEntityGroupingKey(true), quantityList);
                        }
                    }

                }

            }

            return getScaledRefinedRelativeQuantity(normalizedQuantityDictionary, refine);
        }

        /// <summary>
        /// Expresses an entity's scaled quantity as a percentage of the largest scaled quantity.
        /// Example: 4000 against a base of 8000 gives 50. Returns 0 when there is no base or no
        /// stored value.
        /// </summary>
        public double getRelativeQuantity(IGroup<T, K> entity)
        {
            //dont bother trying to calculate any normalized quantity..
            if (baseQuantity > 0 && masterNormalizedQuantityDictionary != null)
            {
                Dictionary<T, double> transDict;
                if (masterNormalizedQuantityDictionary.TryGetValue(entity.getEntityParentGroupingKey(true), out transDict) && transDict != null)
                {

                    double quantity;
                    if (transDict.TryGetValue(entity.getEntityGroupingKey(true), out quantity))
                    {
                        return (quantity / baseQuantity) * 100;
                    }
                }
            }
            return 0;
        }

        public int getRelativeQuantityRank(IGroup<T, K> entity)
        {
            if (rankOrderedTransitionList != null && rankOrderedTransitionList.Count > 0)
            {
                // Ranks are 1-based. A key not in the list gives 0, and an empty list gives -1.
                return rankOrderedTransitionList.IndexOf(entity.getEntityGroupingKey(false)) + 1;
            }
            return -1;
        }



        public double getNormalizedPeakSum()
        {
            return normalizedPeakSum;
        }

        private void initializeGroups(List<IGroup<T, K>> groups)
        {

            groupEntityValues.Clear();
            entityHash.Clear();
            //build our temporary cache cache for speed



            foreach (IGroup<T, K> entry in groups)
            {
                // longKey is never assigned, so this is always false.
                T key = entry.getEntityGroupingKey(longKey);
                double quantity = entry.getEntityObservedQuantity(valueType, recalculate);


                List<double> quantValues;
                if (!entityHash.TryGetValue(key, out quantValues))
                {
                    quantValues = new List<double>();
                    entityHash[key] = quantValues;
                }


                //do not add infinity or NaN values...
                if (!(Double.IsNaN(quantity) || Double.IsInfinity(quantity)))
                {
                    // A key with only NaN or infinite values keeps an empty list, and its entities
                    // are then left out of every group.
                    entityHash[key].Add(quantity);
                }
            }

            //now that cache is depuli cated...Unique...:-)

            foreach (IGroup<T, K> entry in groups)
            {
				T key = entry.getEntityGroupingKey(longKey);

                List<double> quantValues;
                // Each entity gets the average over all entities sharing its key, across every
                // parent. Example: y1 with 1000 under test1 and 3000 under test3 gets 2000 in both
                // groups.
                if (entityHash.TryGetValue(key, out quantValues) && quantValues.Count > 0)
                {
                    //since values are unique...Now can just take avg..
                    double avgValue = quantValues.Average();

                    //build the groups here - create a list of IGroupEntry
                    K groupKey = entry.getEntityParentGroupingKey(true);

                    if (!groupEntityValues.ContainsKey(groupKey))
                    {
                        groupEntityValues[groupKey] = new List<IGroupEntry<T, K>>();
                    }

                    groupEntityValues[groupKey].Add(new IGroupEntry<T, K>(entry, avgValue));


                }
            }

            //now that all groups are in...we should sort them so we can do linear merge
            foreach (KeyValuePair<K, List<IGroupEntry<T, K>>> kvp in groupEntityValues)
            {
                // The sort is needed so binaryFindFirstIndex can search within each group.
                kvp.Value.Sort();
                
            }

        }
		
		private void initializeGroups(List<List<IGroup<T, K>>> groups)
        {

            groupEntityValues.Clear();
            entityHash.Clear();
            //build our temporary cache cache for speed
            
            foreach (List<IGroup<T, K>> groupedEntries in groups)
            {
                foreach ( IGroup<T, K> entry in groupedEntries) 
                {
                    T key = entry.getEntityGroupingKey(longKey);
                    double quantity = entry.getEntityObservedQuantity(valueType, recalculate);


                    List<double> quantValues;
                    if (!entityHash.TryGetValue(key, out quantValues))
                    {
                        quantValues = new List<double>();
                        entityHash[key] = quantValues;
                    }


                    //do not add infinity or NaN values...
                    if (!(Double.IsNaN(quantity) || Double.IsInfinity(quantity)))
                    {
                        entityHash[key].Add(quantity);
                    }
                }
            }

            //now that cache is depuli cated...Unique...:-)
            
            foreach (List<IGroup<T, K>> groupedEntries in groups)
            {
                foreach (IGroup<T, K> entry in groupedEntries)
                {
                    T key = entry.getEntityGroupingKey(longKey);

                    List<double> quantValues;
                    if (entityHash.TryGetValue(key, out quantValues) && quantValues.Count > 0)
                    {
                        //since values are unique...Now can just take avg..
                        double avgValue = quantValues.Average();

                        //build the groups here - create a list of IGroupEntry
                        K groupKey = entry.getEntityParentGroupingKey(true);

                        if (!groupEntityValues.ContainsKey(groupKey))
                        {
                            groupEntityValues[groupKey] = new List<IGroupEntry<T, K>>();
                        }

                        groupEntityValues[groupKey].Add(new IGroupEntry<T, K>(entry, avgValue));


                    }
                }
            }
            //now that all groups are in...we should sort them so we can do linear merge
            foreach (KeyValuePair<K, List<IGroupEntry<T, K>>> kvp in groupEntityValues)
            {
                kvp.Value.Sort();
                
            }

        }

        private void assignTemplateGroup()
        {
            //now we have to find the id set with the most matches to everything else...
            int templateCumulativeCount = int.MaxValue;
            double templateMeanQuantity = Double.NaN;

            foreach (KeyValuePair<K, List<IGroupEntry<T, K>>> kvp in groupEntityValues)
            {
                K currentKey = kvp.Key;
                // Counts the distinct keys the group lacks. The fewest missing wins; on a tie the
                // higher mean quantity wins.
                int currentTotal = entityHash.Count - kvp.Value.Count;
                double averageQuantity = kvp.Value.Average(x => x.quantity);

                if (currentTotal < templateCumulativeCount)
                {
                    templateCumulativeCount = currentTotal;
                    templateMeanQuantity = averageQuantity;
                    templateKey = currentKey;
                }
                else if (currentTotal == templateCumulativeCount)
                {
                    if (Double.IsNaN(templateMeanQuantity) || averageQuantity > templateMeanQuantity)
                    {
                        templateMeanQuantity = averageQuantity;
                        templateKey = currentKey;
                    }

                }
            }
        }


        /// <summary>
        /// Sums the raw observed quantities over keys shared by the slave and template groups.
        /// A pair is added only when neither value is NaN, so both sums cover the same pairs.
        /// </summary>
        private void getCommonSetSums(ref double slaveQuantitySum, ref double templateQuantitySum, K slaveKey)
        {
            int localCommonCommonPeptides = 0;
            if (!templateKey.Equals(slaveKey))
            {
                int startIndex = 0;

                foreach (IGroupEntry<T, K> entry in groupEntityValues[templateKey])
                {
                    var slaveSet = groupEntityValues[slaveKey];
                    //make sure the first relevant slotch value is in sorted order if the lists are sorted
                    int firstIndex = this.binaryFindFirstIndex(startIndex, slaveSet, entry);
                    if (firstIndex >= 0)
                    {
                        for (; firstIndex < slaveSet.Count && slaveSet[firstIndex].CompareTo(entry) == 0; firstIndex++)
                        {
                            double slaveQuantityBalance = slaveSet[firstIndex].Group.getEntityObservedQuantity(valueType, recalculate);
                            double templateQuantityBalance = entry.Group.getEntityObservedQuantity(valueType, recalculate);

                            if (!double.IsNaN(slaveQuantityBalance) && !double.IsNaN(templateQuantityBalance))
                            {
                                slaveQuantitySum += slaveQuantityBalance;
                            }

                            if (!double.IsNaN(slaveQuantityBalance) && !double.IsNaN(templateQuantityBalance))
                            {
                                templateQuantitySum += templateQuantityBalance;
                            }

                            localCommonCommonPeptides++;

                                           
                        }
                        //make sure the next element is a valid maximum match
                        startIndex = firstIndex - 1;
						
					}

                }
            }

            // With no shared keys, or for the template itself, the whole-group averaged sums are
            // used instead.
            if (localCommonCommonPeptides == 0)
            {
                slaveQuantitySum = groupEntityValues[slaveKey].Sum(x => x.quantity);
                templateQuantitySum = groupEntityValues[templateKey].Sum(x => x.quantity);
            }

        }

        /// <summary>
        /// A missing key makes BinarySearch return a negative value, which the caller skips. The
        /// backward walk finds the first duplicate.
        /// </summary>
        private int binaryFindFirstIndex(int startIndex, List<IGroupEntry<T, K>> set, IGroupEntry<T, K> key)
        {
            //search the remaining set for a match
            int index = set.BinarySearch(startIndex, set.Count - startIndex, key, IGroupEntry<T, K>.Comparer);

            //back it up until this is the minimum instance of the match
            for (; index > 0 && set[index - 1].CompareTo(key) == 0; index--) ;

            return index;
        }


        private void calculateBaseQuantity()
        {
            //start by clearing and rebuilding the normalized quantity so if there is a bug it is consistent
            masterNormalizedQuantityDictionary.Clear();

            Dictionary<T, List<double>> normalizedQuantityDictionary = new Dictionary<T, List<double>>();

            if (groupEntityValues != null && groupEntityValues.Count > 0)
            {


                double normalizedBasePeak = Double.NaN;

                //now we can calculate the sum of the intersection between any two sets to determine the scaling factors
                //Notice that we allow this to calculate which peptide to use as a master peptide this is critical as peptidelevelmrm requires no undefined variables mean
                //calc and for maximum quant we want maximum averages since we can normalize across runs because of the biomarker normalization standard.

                foreach (var cpd in groupEntityValues)
                {
                    double peakSum = 0;
                    double commonPeakSum = 0;

                    // The arguments look swapped but are consistent: commonPeakSum receives the
                    // slave sum and peakSum the template sum. Example: template 100 and slave 50
                    // scale each slave value by 2.
                    getCommonSetSums(ref commonPeakSum, ref peakSum, cpd.Key);


                    foreach (IGroupEntry<T, K> pep in cpd.Value)
                    {
                        //get the current peptide and quantitate
                        IGroup<T, K> peptide = pep.Group;
                        double compoundQuant = pep.quantity;


                        T peptideKey = peptide.getEntityGroupingKey();
                        double normalizedQuant = Double.NaN;


                        if (!EqualityComparer<K>.Default.Equals(cpd.Key, templateKey))
                        {
                            if (commonPeakSum > 0)
                            {
                                normalizedQuant = compoundQuant * (peakSum / commonPeakSum);
                            }
                            else
                            {
                                normalizedQuant = 0;
                            }
                        }
                        else
                        {
                            normalizedQuant = compoundQuant;
                        }

                        saveNormalizedQuantity(peptideKey, cpd.Key, normalizedQuant);

                        // Tracks the largest scaled quantity across all groups. It becomes the
                        // 100% base used by getRelativeQuantity.
                        if (Double.IsNaN(normalizedBasePeak) || normalizedBasePeak < normalizedQuant)
                        {
                            if (!Double.IsNaN(normalizedQuant))
                            {
                                normalizedBasePeak = normalizedQuant;
                            }
                        }

                        List<double> quantityList;
                        if (normalizedQuantityDictionary.TryGetValue(peptideKey, out quantityList))
                        {
                            quantityList.Add(normalizedQuant);
                        }
                        else
                        {
                            normalizedQuantityDictionary.Add(peptideKey, new List<double>() { normalizedQuant });
                        }

                    }
                }

                baseQuantity = normalizedBasePeak;
            }
        }



        private Dictionary<T, double> getScaledRefinedRelativeQuantity(Dictionary<T, List<double>> entityDictionary, IGroupPelbeRex refine)
        {
            //to determine how the sum per peptide compares to the how the sum peptide converts ot ubscaled base
            Dictionary<T, double> entityRefinedDictionary = new Dictionary<T, double>();

            double maxPeak = Double.NaN;

            //need to store these off because as we read them off the values will change
            List<T> tempEntityKeys = entityDictionary.Keys.ToList();

            //calculate the refined quantity
            for (int i = 0; i < tempEntityKeys.Count; i++)
            {
                List<double> list = entityDictionary[tempEntityKeys[i]];
                if (list.Count > 0)
                {
                    // An empty list is skipped, so its key never appears in the result.
                    double refinedQuantity = refine.getSummaryStatistic(list);
                    entityRefinedDictionary.Add(tempEntityKeys[i], refinedQuantity);

                    if (Double.IsNaN(maxPeak) || maxPeak < refinedQuantity)
                    {
                        maxPeak = refinedQuantity;
                    }
                }
            }

            //need to store these off because as we read them off the values will change
            tempEntityKeys = entityRefinedDictionary.Keys.ToList();
            for (int i = 0; i < tempEntityKeys.Count; i++)
            {
                //ensures that maximum allowed relative ratio is 100%.
                if (!Double.IsNaN(maxPeak) && maxPeak > 0)
                {
                    entityRefinedDictionary[tempEntityKeys[i]] = (entityRefinedDictionary[tempEntityKeys[i]] / maxPeak) * 100;
                    // normalizedPeakSum keeps adding up across calls and is reset only by
                    // setNormalizedBasePeak.
                    normalizedPeakSum += entityRefinedDictionary[tempEntityKeys[i]];
                }
            }

            //now return the transitions sorted by order (useful for debugging quantitation problems)
            entityRefinedDictionary = entityRefinedDictionary.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
            rankOrderedTransitionList = new List<T>(entityRefinedDictionary.Keys);
                
            return entityRefinedDictionary;


        }


        private void saveNormalizedQuantity(T entityGroupingKey, K parentEntityGroupingKey, double normalizedQuantity)
        {
            Dictionary<T, double> normalizedQuantityDictionary;
            if (masterNormalizedQuantityDictionary.TryGetValue(parentEntityGroupingKey, out normalizedQuantityDictionary))
            {
                normalizedQuantityDictionary[entityGroupingKey] = normalizedQuantity;
            }
            else
            {
                normalizedQuantityDictionary = new Dictionary<T, double>();
                normalizedQuantityDictionary.Add(entityGroupingKey, normalizedQuantity);
                masterNormalizedQuantityDictionary.Add(parentEntityGroupingKey, normalizedQuantityDictionary);
            }
        }

    }


}
