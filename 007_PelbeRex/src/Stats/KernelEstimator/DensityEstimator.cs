using PelbeRex.Stats.KernelEstimator.BandwithEstimation;
using PelbeRex.Stats.KernelEstimator.KernelFunctions;
using System;

namespace PelbeRex.Stats.KernelEstimator
{
    /// <summary>
    /// Class to estimate a Cumulative Density Function (CDF)
    /// </summary>
    public class DensityEstimator
    {
        private IKernel kernel;
        private double h;
        private double[] data;
        private double[] F; //Cumulative function

        IBandwidthEstimation bandWidthEstimator = new GaussianApproximation();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="kernel">Kernel used for the density estimation</param>
        /// <param name="data">ordered data</param>
        /// <param name="estimator">Bandwidth estimator, the Gaussian approximation if null</param>
        public DensityEstimator(IKernel kernel, double[] data, IBandwidthEstimation estimator = null)
        {
            try
            {
                this.kernel = kernel;
                // The array passed in is sorted in place, so the caller's array is reordered as
                // well.
                this.data = data;
                //estimated bandwidth
                Array.Sort(this.data);
                if(estimator != null)
                {
                    bandWidthEstimator = estimator;
                }
                // The bandwidth is fixed once here; every later density and F call uses this h.
                h = bandWidthEstimator.estimate(data);
                // init must run after sorting and after h is set, since it integrates density over
                // the sorted points.
                init();
            }catch(Exception e) { throw e; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="kernel">Kernel used for the density estimation</param>
        /// <param name="data">ordered data</param>
        /// <param name="bandwidth">Size of the bandwith</param>
        public DensityEstimator(IKernel kernel, double[] data, double bandwidth)
        {
            this.kernel = kernel;
            this.data = data;
            this.h = bandwidth;
            // Sorting before init is required: binarySearch and the trapezoid sums assume
            // ascending data.
            Array.Sort(this.data);
            init();
        }

        /// <summary>
        /// Get the PDF value for a specific value x
        /// </summary>
        /// <param name="x">Input value to test its estimated PDF value</param>
        /// <returns>PDF value estimated for the specific input value x</returns>
        public double density(double x)
        {
            // Starting one slot before the lower bound of x - h makes sure a point exactly at x -
            // h is not skipped when duplicates sit there.
            int pos = Math.Max(binarySearch(x - h) - 1, 0);
            double sum = 0;
            double n = data.Length;

            //iterate over all points within the bandwidth h around x
            for (int i = pos; i < data.Length && data[i] <= (x + h); i++)
            {
                // Only points with |x - data[i]| <= h contribute, so a kernel with support wider
                // than [-1, 1] is cut off at the bandwidth.
                sum += w((x - data[i]), h);
            }

            //calculate final pdf estimation for point x
            sum = 1 / (n * h) * sum;

            return sum;
        }

        /// <summary>
        /// Builds F by the trapezoid rule over neighbouring sorted points, with F[0] = 0. For
        /// points 0 and 2 with densities 0.1 and 0.3, F[1] = 2 * 0.2 = 0.4. F is not normalised to
        /// end at 1; getF clamps the result instead.
        /// </summary>
        private void init()
        {
            //initialize cdf array
            F = new double[data.Length];

            for(int i = 0; i < data.Length - 1; i++)
            {
                F[i+1] = F[i] + (data[i+1] - data[i])*((density(data[i+1]) + density(data[i]))/2);
            }
        }

        /// <summary>
        /// Gets the probability for a specific point x
        /// </summary>
        /// <param name="x">The input value for its probability estimation</param>
        /// <returns>the estimated probability for the specific value x</returns>
        public double getF(double x)
        {
            //Get position of existing value or a greater value
            //https://msdn.microsoft.com/de-de/library/w4e7fxsh(v=vs.110).aspx -> IndexOf doesn't work with duplicates
            int indexPredLb = binarySearch(x);

            //x itself is in our dataset
            if(data[indexPredLb].Equals(x))
            {
                // An exact hit returns the stored value with no interpolation.
                return F[indexPredLb];
            }

            // From here, x lies between two stored points, or before the first or after the last,
            // and lb and ub are moved to bracket it.
            int indexPredUb = indexPredLb;
            
            //if distribution contains duplicate of the value, get F of the value x with higher index
            while(indexPredUb < (data.Length - 1) && data[indexPredUb] < x)
            {
                indexPredUb++;
            }
            //no higher index of the value x found, then the lower pred. index is of lower value than x
            if(indexPredUb == indexPredLb && indexPredLb > 0)
            {
                // Step down past equal values so the lower end is a strictly smaller point than
                // the upper one.
                while(indexPredLb > 0 && data[indexPredLb].Equals(data[indexPredUb]))
                {
                    indexPredLb--;
                }
            }
            else if(indexPredUb == indexPredLb && indexPredLb == 0)
            {
                //no higher index without duplicates found, therefore: get next greater index (can only exist, since value x is smaller than data[indexPredLb])
                while(indexPredUb < (data.Length - 1) && data[indexPredLb].Equals(data[indexPredUb]))
                {
                    // x is below every point, so step up to the first distinct value to get a
                    // usable slope.
                    indexPredUb++;
                }
            }

            //approximately value with interpolation
            double prob = Stats.newtonInterpolation(x, data[indexPredLb], F[indexPredLb], data[indexPredUb], F[indexPredUb]);
            // The interpolated value is clamped to [0, 1].
            return Math.Max(0.0, Math.Min(1.0, prob));
        }

        private double w(double t, double h)
        {
            //if t is within the bandwidth return the kernel value else 0
            if (Math.Abs(t) <= h)
            {
                //calculate kernel
                return kernel.calc(t / h);
            }

            return 0;
        }

        private int binarySearch(double value)
        {
            // Array.BinarySearch returns the bitwise complement of the insertion point when there
            // is no match; with duplicates, any matching index may come back.
            int pred = Array.BinarySearch(data, value);
            if(pred < 0)
            {
                //returns index of the range this value would belong to, if not equal to value at position i
                pred = (~pred);
            }
            //Careful: If to many adjacent values with the same value == value exist which are greater than value,
            //then binarySearch does not, which cannot occur in the "Next" case..
            return Math.Min(pred, (data.Length - 1));
        }
    }
}
