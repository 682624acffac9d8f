namespace PelbeRex.Stats.Normalization.RelativeWithinGroup
{
    using System.Collections.Generic;

    /// <summary>
    ///     The GroupPelbeRex interface.
    /// </summary>
    public interface IGroupPelbeRex
    {
        #region Public Methods and Operators

        /// <summary>
        /// The get group summary statistic.
        /// </summary>
        /// <param name="quantities">
        /// The quantities.
        /// </param>
        /// <returns>
        /// The summary statistic.
        /// </returns>
        double getSummaryStatistic(List<double> quantities);

        #endregion
    }
}
