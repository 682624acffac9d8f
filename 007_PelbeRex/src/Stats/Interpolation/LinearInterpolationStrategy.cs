/*
 * Resamples points by piecewise-linear interpolation onto a grid from startX up to, but not
 * including, endX; inside the data range y comes from the two bracketing points, and outside it
 * from the noise strategy.
 */
namespace PelbeRex.Stats.Interpolation
{
	using System;
	using System.Collections.Generic;

	public class LinearInterpolationStrategy : IInterpolationStrategy
	{
		public float[,] interpolate(float[,] data, float gridSize, INoiseStrategy noiseStrategy)
		{
			float endX = data[0, data.GetLength(1) - 1];
			float startX = data[0, 0];
			return this.interpolate(data, gridSize, startX, endX, noiseStrategy);
		}

		public float[,] interpolate(float[,] data, float gridSize, float startX, float endX, INoiseStrategy noiseStrategy)
		{
			// A floor of 0.00001 keeps the step positive so the loop advances.
			gridSize = Math.Max(gridSize, 0.00001f);
			int numberOfItemsInArray = data.GetLength(1);
			if (float.IsNaN(endX))
			{
				endX = data[0, numberOfItemsInArray - 1];
			}

			List<KeyValuePair<float, float>> values = new List<KeyValuePair<float, float>>((int)Math.Ceiling(((endX - startX) / gridSize) * 1.1f));

			float x = startX;
			int interferenzeLow = 0;
			int interferenzeHigh = 1;
			while (x < endX)
			{
				// x holds while the bracket shifts right. Example: data x 0,2,4 with step 1 emits
				// 0,1,2 from the first segment, then 3 after one shift.
				if (numberOfItemsInArray > 1 && x >= data[0, interferenzeLow] && x <= data[0, interferenzeHigh])
				{
					float y = Stats.newtonInterpolation(
						x,
						data[0, interferenzeLow],
						data[1, interferenzeLow],
						data[0, interferenzeHigh],
						data[1, interferenzeHigh]);

					values.Add(new KeyValuePair<float, float>(x, y));

					x = x + gridSize;
				}
				else
				{
					if (x < data[0, 0] || x > data[0, data.GetLength(1) - 1])
					{
						double y = noiseStrategy.getNoiseDataPoint();
						values.Add(new KeyValuePair<float, float>(x, (float)y));
						x = x + gridSize;
					}
					else
					{
						interferenzeLow += 1;
						interferenzeHigh += 1;
					}
				}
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
	}
}
