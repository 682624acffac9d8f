/*
 * Pairs a group member with a quantity and orders entries by the member's grouping key, read once
 * at construction through the default-argument getEntityGroupingKey call. The calculator sorts
 * with CompareTo and binary-searches with Comparer, so both must give the same order. A later key
 * change on the member is not seen.
 */
using System;
using System.Collections.Generic;

namespace PelbeRex.Stats.Normalization.RelativeWithinGroup
{
    class IGroupEntry<T, K> : IComparable<IGroupEntry<T, K>> 
				where T :IComparable 
				where K : IComparable
    {

        public  readonly IGroup<T, K> Group;
        public readonly double quantity;
        public  readonly T sortingKey;

        public IGroupEntry(IGroup<T, K> group, double quantity)
        {
            Group = group;

            this.quantity = quantity;
            sortingKey = group.getEntityGroupingKey();
        }

        public static IGroupEntryComparer Comparer = new IGroupEntryComparer();

        public class IGroupEntryComparer : IComparer<IGroupEntry<T, K>>
        {
            public int Compare(IGroupEntry<T, K> a, IGroupEntry<T, K> b)
            {
                
                return a.sortingKey.CompareTo(b.sortingKey);
            }
        }

        public int CompareTo(IGroupEntry<T, K> b)
        {
            return Comparer.Compare(this, b);
        }
    }
}
