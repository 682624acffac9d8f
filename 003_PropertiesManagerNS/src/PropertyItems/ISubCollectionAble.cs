namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// If a PropertyItem has different mandatory state (eg. Maps/Settings), then it has to realize this
    /// interface.
    /// </summary>
    internal interface ISubCollectionAble
    {
        /// <summary>
        /// Returns the collection shown as nested rows below this item; the panel catches and logs
        /// exceptions from it.
        /// </summary>
        PropertiesCollection getChoice();
    }
}
