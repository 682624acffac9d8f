/*
 * Summarizes quantities by their median: exactly two values are averaged directly, and any other
 * count goes to Stats.quantile at 0.5.
 */
using System.Collections.Generic;
using System.Linq;

namespace PelbeRex.Stats.Normalization.RelativeWithinGroup
{
    public class GroupMedianStrategy : IGroupPelbeRex
    {
        public double getSummaryStatistic(List<double> quantities)
        {
            if (quantities.Count == 2)
            {
                return quantities.Average();
            }

            return Stats.quantile<double>(quantities, 0.5);
        }


        
    }
}
