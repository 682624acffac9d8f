namespace PropertiesManagerNS {
	/// <summary>
    /// In case that a value has been changed. Creating/Deleting PropertyItems is not allowed here -> PropertiesPanel Rebuild is causing a StackOverFlow otherwise.
    /// </summary>
    /// <param name="sender">The object (IProperty) which changed its value.</param>
    /// <param name="e">Additional informations</param>
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
	
	
	/**
	* In case that a value is about to change, but has not been actually changed.
	**/
	public delegate void ValueChangingEventHandler(object sender, ValueChangingEventArgs e);
}
