/*
 * Supplies one noise y value per call for grid points outside the data.
 */
namespace PelbeRex.Stats
{
	public interface INoiseStrategy
	{
		float getNoiseDataPoint();
	}
}
