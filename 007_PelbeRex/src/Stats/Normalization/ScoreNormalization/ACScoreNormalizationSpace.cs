/*
 * Summarizes a score space by percentiles of its decoy scores and maps that space onto a reference
 * space. init fills classDistance, cscoreshift and the shifted percentile array. setReference,
 * called after init on both spaces, builds a DecoyDistribution whose interpolation regression
 * takes this space's percentiles to the reference's. DecoyDistribution applies the same shift to a
 * raw score before predicting, and serializes the shift followed by the regression.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRex.Stats.Normalization.ScoreNormalization
{
    public abstract class ACScoreNormalizationSpace
    {
        protected double cscoreshift;
        protected double classDistance;
        protected double[] scorePercentiles;
        protected DecoyDistribution decoyDist;

        protected void init(List<double> targetCscores, List<double> decoyCscores, double minCScore, double maxCScore, double binning)
        {
            // Target 95th minus decoy 95th percentile, divided by the decoy 5th-to-95th spread;
            // for example, 5, 2 and 0 give 1.5.
            classDistance =
                (Stats.quantile(targetCscores, 0.95) - Stats.quantile(decoyCscores, 0.95)) / (Stats.quantile(decoyCscores, 0.95) - Stats.quantile(decoyCscores, 0.05));
            List<double> tmp = new List<double>();
            tmp.Add(minCScore);
            // binning must be positive or the loop never ends. A binning of 0.25 yields p of 0,
            // 0.25, 0.5 and 0.75, so the array holds six values once min and max are added.
            for (double p = 0; p < 1d; p += binning)
            {
                tmp.Add(Stats.quantile(decoyCscores, p));
            }
            cscoreshift = minCScore + 0.001; //small constant to get values bigger..
            tmp.Add(maxCScore);
            scorePercentiles = tmp.Select(x => x + cscoreshift).ToArray();
        }

        public virtual void setReference(ACScoreNormalizationSpace referenceSpace)
        {
            // The two percentile arrays have equal length only when both spaces were built with
            // the same binning.
            decoyDist = new DecoyDistribution(new BasicDirectInterpolationRegression(this.scorePercentiles, referenceSpace.scorePercentiles, false), this.cscoreshift);
        }

        public double ClassDistance
        {
            get
            {
                return this.classDistance;
            }
        }

        public DecoyDistribution DecoyDistribution
        {
            get
            {
                return this.decoyDist;
            }
        }
    }


    public class DecoyDistribution
    {
        private BasicDirectInterpolationRegression cscoreReferenceRegression;
        private double cscoreshift;
        public DecoyDistribution(BasicDirectInterpolationRegression cscoreReferenceRegression, double cscoreshift)
        {
            this.cscoreReferenceRegression = cscoreReferenceRegression;
            this.cscoreshift = cscoreshift;

        }
        public double Normalize(double cscore)
        {
            // NaN returns early without reaching the regression.
            if (Double.IsNaN(cscore)) return Double.NaN;
            return cscoreReferenceRegression.predict(cscore + cscoreshift);
        }




        public byte[] ToByte()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CachingFramework.BinaryConverter.write(ms, CachingFramework.BinaryConverter.toByte(cscoreshift));
            cscoreReferenceRegression.ToStream(ms);
            return ms.ToArray();
        }
        public DecoyDistribution(byte[] bytes)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes);
            cscoreshift = CachingFramework.BinaryConverter.readDouble(ms);
            cscoreReferenceRegression = new BasicDirectInterpolationRegression(ms);
        }


    }
}
