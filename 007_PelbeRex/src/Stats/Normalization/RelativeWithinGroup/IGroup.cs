namespace PelbeRex.Stats.Normalization.RelativeWithinGroup
{
    /// <summary>
    /// The Group interface.
    /// </summary>
    public interface IGroup<out T, out K>
    {
        #region Public Methods and Operators

        /// <summary>
        /// The get entity grouping key.
        /// </summary>
        /// <param name="longKey">
        /// The long key.
        /// </param>
        /// <returns>
        /// The entity grouping key.
        /// </returns>
        T getEntityGroupingKey(bool longKey = true);

        /// <summary>
        /// The get entity parent grouping key.
        /// </summary>
        /// <param name="longKey">
        /// The long key.
        /// </param>
        /// <returns>
        /// The entity parent grouping key.
        /// </returns>
        K getEntityParentGroupingKey(bool longKey = true);

        /// <summary>
        /// The get entity observed quantity.
        /// </summary>
        /// <param name="valueType">
        /// The value type.
        /// </param>
        /// <param name="recalculate">
        /// The recalculate.
        /// </param>
        /// <returns>
        /// The entity observed quantity.
        /// </returns>
        double getEntityObservedQuantity(string valueType, bool recalculate);

        /// <summary>
        /// The get entity predicted quantity.
        /// </summary>
        /// <param name="valueType">
        /// The value type.
        /// </param>
        /// <returns>
        /// The entity predicted quantity.
        /// </returns>
        double getEntityPredictedQuantity(string valueType = null);

        #endregion
    }
}
