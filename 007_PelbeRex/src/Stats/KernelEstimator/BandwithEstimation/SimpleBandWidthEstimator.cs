namespace PelbeRex.Stats.KernelEstimator.BandwithEstimation
{
    /// <summary>
    /// A simple bandwith estimator that is _NOT_ robust to different means!
    /// The bandwidth is adjusted by the number of data points.
    /// </summary>
    public class SimpleBandWidthEstimator : IBandwidthEstimation
    {
        public double estimate(double[] data)
        {
            double h = 0;
            // Compute the average distance.
            for (int i = 0; i < data.Length - 1; i++)
                h += data[i + 1] - data[i];

            // The mean gap between neighbours, which assumes sorted data. With fewer than two
            // points this divides by zero or a negative count.
            h /= (data.Length - 1);

            // Scaled by n/100: for 200 points the bandwidth is twice the mean gap.
            return h * (data.Length / 100.0);
        }
    }
}
