/*
 * Stores statistical test outcomes in a two-level lookup. A condition group id leads to a
 * ConditionGroupResult, which maps condition A and then condition B to one Result. addScore
 * creates missing groups and inner maps on demand. The getResult methods return null or an empty
 * list when a key is absent. Each group also keeps every added Result in a list, which getResults
 * joins across groups, and a Result starts with NaN P and Q values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelbeRex.Stats;

namespace PelbeRex.Stats.Testing
{
    public class TestResult
    {
        public void addScore(string id, double averageObervationGroupResponseA, double averageObervationGroupResponseB, string conditionGroupId, string conditionA, string conditionB, double meanA, double sigmaA, double tstatistic, double pValue, int numObservations)
        {
            ConditionGroupResult r;
            if (!scores.TryGetValue(conditionGroupId, out r))
            {
                r = new ConditionGroupResult();
                scores.Add(conditionGroupId, r);
            }
            // The argument order differs between the two addScore methods: here the two conditions
            // come before the two group responses.
            r.addScore(id, conditionA, conditionB, averageObervationGroupResponseA, averageObervationGroupResponseB, meanA, sigmaA, tstatistic, pValue, numObservations);
        }
        
        public Result getResult(string conditionGroupId, string conditionA, string conditionB)
        {
            ConditionGroupResult r;
            if (scores.TryGetValue(conditionGroupId, out r))
            {
                return r.getResult(conditionA, conditionB);
            }
            return null;
        }
        
        public List<Result> getResult(string conditionGroupId, string conditionA)
        {
            ConditionGroupResult r;
            List<Result> results = new List<Result>();
            if (scores.TryGetValue(conditionGroupId, out r))
            {
                // Returns the group's own freshly built list for conditionA; the empty list above
                // is returned only when the group is missing.
                return r.getResult(conditionA);
            }
            return results;
        }

        public List<Result> getResults ()
        {
            // Builds a new list on every call, group by group in dictionary enumeration order.
            List<Result> results = new List<Result>();

            foreach (var score in scores)
                results.AddRange(score.Value.getResults());

            return results;
        }
        Dictionary<string, ConditionGroupResult> scores = new Dictionary<string, ConditionGroupResult>();
    }

    public class ConditionGroupResult
    {
        internal void addScore(string id, string conditionA, string conditionB, double averageObervationGroupResponseA, double averageObervationGroupResponseB, double meanA, double sigmaA, double tstatistic, double pValue, int numObservations)
        {
            Dictionary<string, Result> r;
            if (!scores.TryGetValue(conditionA, out r))
            {
                r = new Dictionary<string, Result>();
                scores.Add(conditionA, r);
            }
            Result result = new Result();
            // Response A is stored as the denominator and response B as the numerator, so
            // GroupResponseLog2Ratio is log2(B / A). meanA becomes the average log2 fold change.
            // Every double except the p-value is narrowed to float.
            result.AverageLog2FoldChange = (float)meanA;
            result.Sigma = (float)sigmaA;
            result.Tstatistic = (float)tstatistic;
            result.Pvalue = pValue;
            result.ConditionA = conditionA;
            result.ConditionB = conditionB;
            result.AverageObervationGroupResponseDenom = (float)averageObervationGroupResponseA;
            result.AverageObervationGroupResponseNum = (float)averageObervationGroupResponseB;
            result.Id = id;
            result.NumObservations = numObservations;

            // A repeated (conditionA, conditionB) pair replaces the lookup entry, yet both Results
            // stay in allResults, so getResults can list more entries than the lookups reach.
            r[conditionB] = result;

            allResults.Add(result);
        }

        internal List<Result> getResults()
        {
            // Returns the internal list itself, so a caller's changes show up here;
            // TestResult.getResults copies the items into its own list.
            return allResults;
        }

        internal Result getResult(string conditionA, string conditionB)
        {
            Dictionary<string, Result> r;
            Result q;
            if (scores.TryGetValue(conditionA, out r) && r.TryGetValue(conditionB, out q))
            {
                return q;
            }
            return null;
        }
        internal List<Result> getResult(string conditionA)
        {
            List<Result> results = new List<Result>();
            Dictionary<string, Result> r;
            if (scores.TryGetValue(conditionA, out r))
            {
                results.AddRange(r.Values.ToList());
            }
            return results;
        }
        Dictionary<string, Dictionary<string,Result>> scores = new Dictionary<string, Dictionary<string, Result>>();

        List<Result> allResults = new List<Result>();
    }

    public class Result
    {
        public Result()
        {
            // Qvalue stays NaN unless it is set later; nothing in these classes assigns it.
            Qvalue = Double.NaN;
            Pvalue = Double.NaN;
        }

        public string ConditionA { get; set; }
        public string ConditionB { get; set; }
        public float AverageLog2FoldChange { get; set; }

        public double GroupResponseLog2Ratio
        {
            get
            {
                // Divides the numerator by the denominator in float, then takes log base 2:
                // responses 8 and 2 give 2. A ratio of 0 or NaN yields NaN, and a zero denominator
                // over a positive numerator gives infinity. Math.Log returns NaN for a negative
                // ratio.
                var div = AverageObervationGroupResponseNum / AverageObervationGroupResponseDenom;
                if (div != 0.0 && !Double.IsNaN(div))
                    return Math.Log(div, 2.0);
                else
                    return Double.NaN;
            }
        }

        public float Sigma { get; set; }
        public float AverageObervationGroupResponseNum { get; set; }
        public float AverageObervationGroupResponseDenom { get; set; }
        public float Tstatistic { get; set; }
        public double Pvalue { get; set; }
        public double Qvalue { get; set; }
        public string Id { get; set; }
        public int NumObservations { get; set; }
    }
}
