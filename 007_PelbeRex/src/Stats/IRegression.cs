namespace PelbeRex.Stats
{
	/// <summary>
	/// The RegressionStats interface.
	/// </summary>
	public interface IRegression
	{
		/// <summary>
		/// The revert.
		/// </summary>
		/// <param name="y">
		/// The y.
		/// </param>
		/// <returns>
		/// The revert.
		/// </returns>
		double revert(double y);

		/// <summary>
		/// The predict.
		/// </summary>
		/// <param name="x">
		/// The x.
		/// </param>
		/// <returns>
		/// The predict.
		/// </returns>
		double predict(double x);
	}
}
