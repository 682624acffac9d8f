/*
 * Resamples a 2×n array, with x in row 0 and y in row 1, onto a grid with step gridSize.
 */
namespace PelbeRex.Stats.Interpolation
{
	public interface IInterpolationStrategy
	{
		float[,] interpolate(float[,] data, float gridSize, INoiseStrategy noiseStragey);
		float[,] interpolate(float[,] data, float gridSize, float startX, float endX, INoiseStrategy noiseStragey);
	}
}
