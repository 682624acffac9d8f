/*
 * Runs a one-sample, two-tailed Student t-test of a sample's mean against zero, using the MathNet
 * StudentT distribution for the tail probability. processOneSampleTtest computes the mean and
 * sample standard deviation in one pass, then t and the p-value, and returns them through ref
 * parameters.
 */
using System;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;





namespace PelbeRex.Stats.Testing.StudentT
{
    public class StudentTTest
    {

        private bool useOneSampleTwoTailedTest;
        
        public StudentTTest(
			
            bool useOneSampleTwoTailedTest = true
            
        )
        {
            this.useOneSampleTwoTailedTest = useOneSampleTwoTailedTest;
        }
        
        public void processOneSampleTtest(double[] A, ref double meanA, ref double sigmaA,ref double tstatistic,ref double pValue) {
            double Ssq = 0;//sum of squares
            int count = 0;//# data members in state A
            for (int i = 0; i < A.Length; i++) {
                count++;//total number of data values noted
                double delta = A[i] - meanA;
                meanA += delta / count;
                // One-pass update: A = {2, 4} gives mean 3 and Ssq 2, so sigma is about 1.414, t
                // is 3 with 1 degree of freedom and p is about 0.205. The incoming meanA is
                // overwritten by A[0] at the first step.
                Ssq += delta * (A[i] - meanA);
            }
            sigmaA = (float)System.Math.Sqrt(Ssq / (count - 1));

            pValue = Double.NaN;
            // A single value gives 0/0, so sigma is NaN, pValue stays NaN and tstatistic is left
            // unchanged.
            if (!Double.IsNaN(sigmaA)) {
                pValue = oneSampleTwoTailedTtest(meanA, sigmaA, A.Length,ref tstatistic);
            }
        }

        private double twoSampleTwoTailedTtest(double meanA, double meanB, double sigmaA2, double sigmaB2, int numA, int numB)
        {
            double t = (meanA-meanB)/System.Math.Sqrt(((sigmaA2 / numA) + (sigmaB2/numB)));
            return getTwoTailedPvalue(t, numA + numB - 2);
        }


        private double oneSampleTwoTailedTtest(double meanA, double sigmaA, int numA,ref double t)
        {
            t  = ((meanA - 0) / (sigmaA / System.Math.Sqrt(numA)));
            return getTwoTailedPvalue(t, numA-1);
        }

        private double getTwoTailedPvalue(double t, double df,
                                  double location = 0.0, /* default location   */
                                  double scale = 1.0 /* default scale      */
                )
        {
            MathNet.Numerics.Distributions.StudentT st = new MathNet.Numerics.Distributions.StudentT(
                         location,
                         scale,
                         df);
            // Doubles the lower tail at -|t|, which the symmetric distribution makes equal to both
            // tails.
            double y = -1 * System.Math.Abs(t);
            double z = st.CumulativeDistribution(y) ;

            return (2 * z);
            
        }

    }

}
