/*
 * Models y = multip · x^power; with multip 2 and power 3, x = 2 gives 16. A negative x with a
 * fractional power gives NaN from Math.Pow. Reverting is not supported.
 */
using System;

namespace PelbeRex.Stats
{
    [Serializable]
    public class PowerRegression : IRegression
    {
        
        private double multip;
        private double power;

        public PowerRegression(double multip, double power)
        {
            this.multip = multip;
            this.power = power;
        }
        
        public double predict(double x)
        {
            return multip * Math.Pow(x, power);
        }

        public double revert(double y)
        {
            throw new NotSupportedException();
        }
    }
}
