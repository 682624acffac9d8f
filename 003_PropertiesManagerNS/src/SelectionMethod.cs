namespace PropertiesManagerNS
{
    /// <summary>
    /// Base of the objects offered by a "Selection Method" choice; each choice's own property fields
    /// show nested under the choice while it is selected.
    /// </summary>
    public abstract class SelectionMethod
    {
    }
}
