using System;

namespace PropertiesManagerNS
{
    /// <summary>
    /// Marks the field to expose it for expanded view using the Property Popup
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SubSchemaProperty : Attribute
    {
        public SubSchemaProperty()
        {
            
        }
    }
}
