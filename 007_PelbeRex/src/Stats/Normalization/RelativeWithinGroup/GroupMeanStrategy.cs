/*
 * Summarizes a list of quantities by its arithmetic mean, returning NaN when the list is null or
 * empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace PelbeRex.Stats.Normalization.RelativeWithinGroup
{
	public class GroupMeanStrategy : IGroupPelbeRex
	{
		public double getSummaryStatistic(List<double> quantities){

            if (quantities != null && quantities.Count > 0)
            {
                return quantities.ToArray().Average();
            }

            return double.NaN;
		}


		
	}
}
