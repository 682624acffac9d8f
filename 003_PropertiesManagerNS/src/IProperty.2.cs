using System;
namespace PropertiesManagerNS
{
    /// <summary>
    /// A property with a name, a value string, visibility per software version and an optional
    /// sub-collection.
    /// </summary>
    public interface IProperty : IDisposable
    {
        string getName();
        bool isVisible(EnvironmentVariables.SoftwareVersionType version);
        bool hasSubCollection();
        string getValueString();
        object getBaseObjectForSubPropertiesCollection();

        bool Enabled { get; set; }
        bool IsDeprecated { get; }

        /// <summary>
        /// Sets the value from its string form.
        /// </summary>
        void parse(string code);
    }
}
