/*
 * Resamples points along a natural cubic spline. The input rows become a sorted point set,
 * PreCompute solves once for the second derivatives, and interpolatePoint evaluates the spline on
 * an even grid. y2 is cleared at the start of each interpolate call, so an instance holds one data
 * set at a time.
 */
using System;

namespace PelbeRex.Stats.Interpolation
{
	using System.Collections.Generic;

	public class CubicSplineInterpolation : IInterpolationStrategy
	{
		/// <summary>
		/// Keys are ascending x values; a repeated x keeps the last y.
		/// </summary>
		private SortedList<float, float> points = new SortedList<float, float>();

		private float[] y2 = null;

		public float[,] interpolate(float[,] data, float gridSize, INoiseStrategy noiseStrategy)
		{
			// Whole-number bounds assume row 0 is ascending; the loop still stops at the last data
			// x.
			float endX = (float) Math.Ceiling(data[0, data.GetLength(1) - 1]);
			float startX = (float) Math.Floor(data[0, 0]);

			return this.interpolate(data, gridSize, startX, endX, noiseStrategy);
		}

		private void initialize(float[,] data)
		{
			this.points.Clear();

			// Convert the array to two data dimension
			for (int i = 0; i < data.GetLength(1); i++)
			{
				this.points[data[0, i]] = data[1, i];
			}
		}

		public float[,] interpolate(float[,] data, float gridSize, float startX, float endX, INoiseStrategy noiseStrategy)
		{
			this.y2 = null;
			this.initialize(data);

			int numberOfItemsInArray = data.GetLength(1);
			List<KeyValuePair<float, float>> values = new List<KeyValuePair<float, float>>();

			if (Single.IsNaN(endX))
			{
				endX = data[0, numberOfItemsInArray - 1];
			}

			float x;
			// Sampling stops at the last data x or at endX, whichever is lower, and each y below 1
			// is raised to 1.
			for (x = startX; x <= data[0, numberOfItemsInArray - 1] && x <= endX; x = x + gridSize)
			{
				float y = this.interpolatePoint(x);
				y = Math.Max(1, y);
				values.Add(new KeyValuePair<float, float>(x, y));
			}

			// Convert the list into an array
			float[,] newData = new float[2, values.Count];
			for (int i = 0; i < values.Count; i++)
			{
				newData[0, i] = values[i].Key;
				newData[1, i] = values[i].Value;
			}

			return newData;
		}

		private float interpolatePoint(float x)
		{
			if (this.y2 == null)
			{
				this.PreCompute();
			}

			IList<float> keys = this.points.Keys;
			IList<float> values = this.points.Values;
			
            int n = values.Count;
	
			int k, klo = 0, khi = n - 1;

			// Bisection leaves keys[klo] ≤ x ≤ keys[khi]; at least two distinct x values are
			// needed, or h is zero.
			while (khi - klo > 1)
			{
				k = (khi + klo) >> 1;
				if (keys[k] > x)
				{
					khi = k;
				}
				else
				{
					klo = k;
				}
			}

			float h = keys[khi] - keys[klo];
		
			float a = (keys[khi] - x) / h;
			float b = (x - keys[klo]) / h;
		
			// Example: points (0,0),(1,2),(2,0) give y2 = [0,−6,0]; at x=0.5, a=b=0.5, so the
			// linear part 1 plus 2.25/6 gives 1.375.
			float result = a * values[klo] + b * values[khi] + ((a * a * a - a) * this.y2[klo] + (b * b * b - b) * this.y2[khi]) * (h * h) / 6f;
			return result;
		}

		private void PreCompute()
		{
			int n = this.points.Count;

			float[] u = new float[n];
			IList<float> keys = this.points.Keys;
			IList<float> values = this.points.Values;

			this.y2 = new float[n];

			// Zero end curvature makes the spline natural; the forward sweep eliminates the
			// tridiagonal system into y2 and u, and the backward loop substitutes.
			u[0] = 0f;
			this.y2[0] = 0f;

			for (int i = 1; i < n - 1; i++)
			{
				float dxBefore = keys[i + 1] - keys[i - 1];
				float l = (keys[i] - keys[i - 1]) / dxBefore;
				float p = l * this.y2[i - 1] + 2;
				this.y2[i] = (l - 1) / p;

				float slopeBefore = (values[i + 1] - values[i]) / (keys[i + 1] - keys[i]) - (values[i] - values[i - 1]) / (keys[i] - keys[i - 1]);

				u[i] = (6f * slopeBefore / dxBefore - l * u[i - 1]) / p;
			}

			this.y2[n - 1] = 0f;

			for (int i = n - 2; i >= 0; i--)
			{
				this.y2[i] = this.y2[i] * this.y2[i + 1] + u[i];
			}
		}
	}
}
