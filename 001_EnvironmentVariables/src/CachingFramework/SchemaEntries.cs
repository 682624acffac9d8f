using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CachingFramework
{
    /// <summary>
    /// An owner of settings schemas (e.g. a settings profile), known by its identifier.
    /// </summary>
    public interface IParentEntry
    {
        string getParentIdentifier();
        string getSchemaStorageDir();
    }

    public interface ISchemaEntry
    {
        string SchemaName { get; }
        string FileName { get; }
    }

    public class BasicSchemaEntry : ISchemaEntry
    {
        public BasicSchemaEntry(string schemaName, string fileName)
        {
            SchemaName = schemaName;
            FileName = fileName;
        }

        public string SchemaName { get; private set; }
        public string FileName { get; private set; }
    }

    /// <summary>
    /// Keeps, per parent, the schema chosen as its default in a tab-separated file under the storage
    /// path (identifier, schema name, file name). Without a stored choice, or when the chosen file is
    /// gone from the parent's schema folder, the factory default name applies.
    /// </summary>
    public abstract class ADefaultSchemaManager
    {
        private readonly string storageFile;
        private readonly object storageLock = new object();

        protected ADefaultSchemaManager(string storagePath)
        {
            Directory.CreateDirectory(storagePath);
            storageFile = Path.Combine(storagePath, "DefaultSchemas.txt");
        }

        protected abstract string getFactoryDefaultSchemaName(IParentEntry parentEntry);

        private Dictionary<string, ISchemaEntry> read()
        {
            Dictionary<string, ISchemaEntry> entries = new Dictionary<string, ISchemaEntry>();
            if (File.Exists(storageFile))
            {
                foreach (string[] parts in File.ReadAllLines(storageFile).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    entries[parts[0]] = new BasicSchemaEntry(parts[1], parts[2]);
            }
            return entries;
        }

        protected string doGetDefaultSchemaName(IParentEntry parentEntry)
        {
            lock (storageLock)
            {
                ISchemaEntry entry;
                return read().TryGetValue(parentEntry.getParentIdentifier(), out entry) ? entry.SchemaName : getFactoryDefaultSchemaName(parentEntry);
            }
        }

        /// <summary>
        /// Stores overrideOrNull as the parent's default; with null, keeps the stored choice as long as
        /// its file still exists.
        /// </summary>
        protected void doAddOrRefreshEntry(IParentEntry parentEntry, ISchemaEntry overrideOrNull)
        {
            lock (storageLock)
            {
                Dictionary<string, ISchemaEntry> entries = read();
                string id = parentEntry.getParentIdentifier();
                ISchemaEntry entry;
                if (overrideOrNull != null)
                    entries[id] = overrideOrNull;
                else if (entries.TryGetValue(id, out entry) && !File.Exists(Path.Combine(parentEntry.getSchemaStorageDir(), entry.FileName)))
                    entries.Remove(id);
                else
                    return;
                File.WriteAllLines(storageFile, entries.Select(e => e.Key + "\t" + e.Value.SchemaName + "\t" + e.Value.FileName));
            }
        }
    }
}
