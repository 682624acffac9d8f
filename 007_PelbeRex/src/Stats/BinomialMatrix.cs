/*
 * Precomputes binomial coefficients C(n, k) for every n below the given size into a triangular
 * jagged array, and answers lookups from it, computing values outside the table through Accord.
 */
using MathNet.Numerics;
using System;
using System.Threading.Tasks;

namespace PelbeRex.Stats
{
    public class BinomialMatrix
    {
        private double[][] binomialMatrix;

        public BinomialMatrix(int totalPopulation)
        {
            buildBinomialMatrix(totalPopulation);
        }

        private void buildBinomialMatrix(int size)
        {
            binomialMatrix = new double[size][];

            // Each row is allocated and filled by its own iteration, so the parallel iterations
            // never write the same row.
            Parallel.For(0, binomialMatrix.Length, n =>
            {
                binomialMatrix[n] = new double[n + 1];
                for (int k = 0; k < binomialMatrix[n].Length; k++)
                {
                    binomialMatrix[n][k] = SpecialFunctions.Binomial(n, k);
                }
            });
        }

        public double Binomial(int n, int k)
        {
            // With size 5, Binomial(4, 2) reads the stored 6, while Binomial(5, 2) or any k > n
            // falls through to Accord.
            if (n >= binomialMatrix.Length || k >= binomialMatrix[n].Length)
            {
                return Accord.Math.Special.Binomial(n, k);
            }
            return binomialMatrix[n][k];
        }
    }
}
