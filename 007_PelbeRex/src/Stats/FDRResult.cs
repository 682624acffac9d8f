/*
 * Holds one result per position in parallel arrays, each sized n by the constructor: qValues,
 * pValues, sValues, sensitivity, fdr, fpr, tp, fp, tn, fn and pep. numFalse and numTrue are not
 * set here and stay 0 until assigned.
 */
using System;

namespace PelbeRex.Stats
{
    [Serializable]
    public class FDRResult
    {
        public double[] qValues;
        public double[] pValues;
        public double[] sValues;
        public double[] sensitivity;
        
        public double[] fdr;
        public double[] fpr;
        
        public double[] tp, fp, tn, fn, pep;
        public int numFalse, numTrue, n;
        public FDRResult(int n)
        {
            qValues = new double[n];
            pValues = new double[n];
            sValues = new double[n];
            sensitivity = new double[n];
            tp = new double[n];
            fp = new double[n];

            fdr = new double[n];
            fpr = new double[n];
            tn = new double[n];
            fn = new double[n];
            pep = new double[n];

            this.n = n;
        }
    }
}
