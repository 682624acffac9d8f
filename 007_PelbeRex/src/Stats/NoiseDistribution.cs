/*
 * Supplies two INoiseStrategy implementations: one returns a fixed value, the other draws
 * uniformly between two bounds from a seeded generator, so the same seed repeats the same
 * sequence.
 */
using System;
using System.Linq;

namespace PelbeRex.Stats
{
    public class StaticNoiseStrategy : INoiseStrategy
    {
        private float noise;

        public StaticNoiseStrategy(float noise)
        {
            this.noise = noise;
        }

        public float getNoiseDataPoint()
        {
            return noise;
        }
    }

    public class RandomNoiseStrategy : INoiseStrategy
    {
        private float from;
        private float to;

        private Random rand;

        public RandomNoiseStrategy(float from, float to, int seed)
        {
            rand = new Random(seed);
            this.from = from;
            this.to = to;

            if (from >= to)
            {
                throw new ArgumentException("from must be smaller then to");
            }
        }

        public float getNoiseDataPoint()
        {
            float rand = (float)this.rand.NextDouble();
            float range = to - from;

            // NextDouble lies in [0, 1), so with from=2 and to=5 a draw of 0.5 yields 3.5.
            return rand * range + from;
        }
    }
}
