/*
 * Holds one process-wide schema manager that decides which saved profile serves as the default
 * settings. BuildInstance must run first. Until then the static calls act as if only the factory
 * schema existed: they return its name and skip storage updates. GetDefaultSchema asks for the
 * default name. It either returns the factory profile as given or loads the named .prop file from
 * the profile's schema directory.
 */
using System;
using CachingFramework;

namespace PropertiesManagerNS
{
    public class DefaultSettingsSchemaManager : CachingFramework.ADefaultSchemaManager
    {
        public static readonly string BGSFACTORY_SCHEMA_NAME = "TELVOTRO Factory Settings";

        private static DefaultSettingsSchemaManager _instance = null;

        private DefaultSettingsSchemaManager(string storagePath):base(storagePath)
        {

        }

        public static void BuildInstance(string storagePath)
        {
            // Only the first call creates the instance; later calls, even with another storage
            // path, are ignored.
            if(_instance == null)
            {
                _instance = new DefaultSettingsSchemaManager(storagePath);
            }
        }

        private static DefaultSettingsSchemaManager Instance { get { return _instance; } }

        public static bool IsInitialized { get { return _instance != null; } }

        public static string GetDefaultSchemaName(AbstractPropertiesProfile profile)
        {
            if(Instance != null)
            {
                return Instance.doGetDefaultSchemaName(profile);
            }
            return BGSFACTORY_SCHEMA_NAME;
        }

        /// <summary>
        /// Checks wether there is a custom schema as default and thne loads this otherweise return factory default
        /// </summary>
        public static AbstractPropertiesProfile GetDefaultSchema(AbstractPropertiesProfile factoryDefault)
        {
            string schemaName = GetDefaultSchemaName(factoryDefault);
            // The factory name means no custom default is set, so the caller's profile is returned
            // unchanged.
            if(schemaName.Equals(BGSFACTORY_SCHEMA_NAME))
            {
                return factoryDefault;
            }
            else
            {
                try
                {
                    // A schema named Custom is read from the schema directory plus \Custom.prop.
                    // Any failure to load falls through to returning the factory profile.
                    return AbstractPropertiesProfile.load(factoryDefault.getSchemaStorageDir() + "\\" + schemaName + ".prop");
                }
                catch
                {
                }
                return factoryDefault;
            }
        }

        /// <summary>
        /// Adds the profile to the storage.
        /// </summary>
        public static void AddOrRefreshEntry(AbstractPropertiesProfile profile, string selectedSchema = null)
        {
            if (Instance != null)
            {
                ISchemaEntry overrider = null;
                // A selected schema becomes an entry whose file name is the schema name plus
                // ".prop", matching the path GetDefaultSchema loads from.
                if(selectedSchema != null)
                {
                    overrider = new BasicSchemaEntry(selectedSchema, selectedSchema + ".prop");
                }
                Instance.doAddOrRefreshEntry(profile, overrider);
            }
        }

        /// <summary>
        /// The same factory constant is returned for every parent entry.
        /// </summary>
        protected override string getFactoryDefaultSchemaName(IParentEntry parentEntry)
        {
            return BGSFACTORY_SCHEMA_NAME;
        }

    }
}
