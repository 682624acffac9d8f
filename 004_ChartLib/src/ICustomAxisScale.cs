namespace ChartLib
{
    /// <summary>
    /// This Interface describes a class that can make a scale from factual values.
    /// </summary>
    public interface ICustomAxisScale
    {
        /// <summary>
        /// Calculates the customized scale value from the original one.
        /// </summary>
        /// <param name="originalValue">The original value, given by the plot.</param>
        /// <param name="isScaleFormatEvent">True if the given value will be printed onto the ruler, false when a tooltip is about to be created.</param>
        string getScaleValue(double originalValue, bool isScaleFormatEvent);
    }
}
