/*
 * Holds a settings profile whose properties are fields declared on subclasses and gathered by
 * reflection into named collections, and saves or loads it as an encrypted file through
 * ProfileSerializer. initItems walks the fields in name order, recursing into nested sub-profiles,
 * and puts each property into a collection keyed by its grouping key. Every collection reports
 * changes back through c_CollectionChanged, which sets Changed, clears AskedToSave and forwards
 * ValueChanged. The editable flag is itself a stored property, so saveAs, remove, CompareTo and
 * copy depend on it. Static helpers load a file, list the profiles of one exact type in a folder,
 * and compare two profiles by their serialized text.
 */
using CachingFramework;
using CustomDataStructures;
using EnvironmentVariables;
using PropertiesManagerNS.PropertyItems;
using PropertiesManagerNS.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

using FILE = System.IO.File;
using DIRECTORY = System.IO.Directory;

namespace PropertiesManagerNS
{
    public abstract class AbstractPropertiesProfile : IEnumerable, IDisposable, IParentEntry, IComparable<AbstractPropertiesProfile>
    {
        /// <summary>
        /// Read once in the constructor and passed to every collection that getCollection creates;
        /// makeEditable and createDefaultSchema switch it to CUSTOM only briefly and restore it, so
        /// later collections still get the profile's own version.
        /// </summary>
        private SoftwareVersionType softwareVersion;
        protected String fileDestination;
        /// <summary>
        /// _changed is set by any collection change and cleared after save or saveAs returns from
        /// the serializer; _asked is cleared on every change.
        /// </summary>
        private Boolean _changed = false, _asked = false;

        protected abstract SoftwareVersionType getSoftwareVersion();
        protected abstract String doGetSchemasDir();
        public abstract String getName(); //not allowed to be null !!!
        public abstract Boolean allowUserSchemas(); //when false only admins can change and save the files

        /// <summary>
        /// Keyed by grouping key. Each initItems call disposes and rebuilds every collection, so
        /// collection references taken before that call no longer belong to the profile.
        /// </summary>
        protected Dictionary<String, PropertiesCollection> properties = new Dictionary<string, PropertiesCollection>();

        /// <summary>
        /// Protected rather than private, so GetFields on the derived type still returns it; it is
        /// then grouped by initItems and written by ProfileSerializer.serialize like any other
        /// property.
        /// </summary>
        [CollectionProperty("Admin", null, true)]
        protected BoolProperty editable = new BoolProperty(true, "Editable", "", SoftwareVersionType.CUSTOM, null, null, false);

        public event ValueChangedEventHandler ValueChanged;
        public Boolean Changed { get { return _changed; } }
        public Boolean AskedToSave { get { return _asked; } set { _asked = value; } }

        /// <summary>
        /// Order matters here. init runs before getSoftwareVersion, and createDefaultSchema may
        /// serialize the instance at once, all before any subclass constructor body has run.
        /// ProfileSerializer also runs this constructor whenever it recreates a profile from text.
        /// </summary>
        public AbstractPropertiesProfile()
        {
            init();
            softwareVersion = getSoftwareVersion();
            createDefaultSchema();
        }

        protected virtual void init() { }

        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, PropertiesCollection> coll in properties)
                yield return coll;
        }

        /// <summary>
        /// Creates a collection the first time a key is requested, using the current
        /// softwareVersion and editable value, and subscribes to its changes. Later calls with the
        /// same key return the existing collection and ignore displayName.
        /// </summary>
        private PropertiesCollection getCollection(String collectionKey, String displayName)
        {
            if (!properties.ContainsKey(collectionKey))
            {
                PropertiesCollection propertiesCollection = new PropertiesCollection(softwareVersion, displayName, collectionKey, editable.get());
                propertiesCollection.ValueChanged += c_CollectionChanged;
                properties.Add(collectionKey, propertiesCollection);
            }
            return properties[collectionKey];
        }

        public virtual void synchronize() { }

        /// <summary>
        /// Disposes and drops every collection. The property fields stay on the instance, so
        /// initItems can build the collections again.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (PropertiesCollection pc in properties.Values)
                pc.dispose();
            properties.Clear();
        }

        /// <summary>
        /// Calls the synchronize hook first, then disposes and clears all collections and refills
        /// them from the fields. Fields are sorted by name so properties are added in the same
        /// order every time. A SubSchemaProperty field holding a profile is initialized recursively
        /// and its properties are merged into this profile's collections with the same grouping
        /// key. A CollectionProperty field holding a property goes into the collection the
        /// attribute names. A field with both attributes is treated only as a sub-schema, and null
        /// or other values are skipped.
        /// </summary>
        internal void initItems()
        {
            synchronize();
            foreach (PropertiesCollection pc in properties.Values)
                pc.dispose();
            properties.Clear();

            FieldInfo[] fields
                = (from fi in this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                   orderby fi.Name
                   select fi).ToArray<FieldInfo>();
            foreach (FieldInfo field in fields)
            {
                if (field.IsDefined(typeof(SubSchemaProperty), true))
                {
                    object o = field.GetValue(this);
                    if (o is AbstractPropertiesProfile)
                    {
                        AbstractPropertiesProfile profile = (AbstractPropertiesProfile)o;
                        profile.initItems();

                        foreach (KeyValuePair<string, PropertiesCollection> col in profile.properties)
                            foreach (IProperty prop in col.Value)
                                getCollection(col.Value.getGroupingKey(), col.Value.getDisplayName()).addProperty(prop);
                    }
                }
                else if (field.IsDefined(typeof(CollectionProperty), true))
                {
                    CollectionProperty att = (CollectionProperty)field.GetCustomAttributes(typeof(CollectionProperty), true)[0];
                    object o = field.GetValue(this);
                    if (o is IProperty)
                    {
                        IProperty prop = (IProperty)o;
                        getCollection(att.getGroupingKey(), att.getCollectionName()).addProperty(prop);
                    }
                }
            }
        }

        public virtual Boolean excludePropertiesCollectionFromUI(PropertiesCollection collection) { return false; }

        internal static void initItems(AbstractPropertiesProfile profile)
        {
        }

        /// <summary>
        /// Actually loads the file without passing the expected schemaType can result in invalid return values or runtime errors.
        /// </summary>
        public static AbstractPropertiesProfile load(String src, Type schemaObjectType = null)
        {
            // Backslashes become forward slashes so that getSchemaName, which cuts at the last
            // '/', finds the file name.
            src = src.Replace("\\", "/");
            // Null when the file is missing or cannot be read or parsed; schemaObjectType is used
            // only when the type name stored in the file cannot be resolved.
            AbstractPropertiesProfile profile = ProfileSerializer.deserializeProfile(src, schemaObjectType);
            if (profile != null) profile.fileDestination = src;
            return profile;
        }

        /// <summary>
        /// Reloads the schema from file and creates a new instance and returns it.
        /// If the schema does not exist anymore or there are some errors, just returnes the current schema.
        /// </summary>
        public virtual AbstractPropertiesProfile reload()
        {
            // Returns a new instance read from fileDestination, with this profile's runtime type
            // as the fallback. This instance is not changed, so callers must use the return value.
            if (fileDestination != null && FILE.Exists(fileDestination))
            {
                AbstractPropertiesProfile profile = ProfileSerializer.deserializeProfile(fileDestination, GetType());
                if (profile != null)
                {
                    profile.fileDestination = fileDestination;
                    return profile;
                }
            }
            return this;
        }

        public static void remove(string src)
        {
            if (FILE.Exists(src))
            {
                // Loads the file first so that the editable flag stored in it decides whether the
                // file may be deleted.
                AbstractPropertiesProfile profile = load(src);
                if (profile != null) profile.remove();
            }
        }

        public Boolean remove()
        {
            // Only an unlocked profile deletes its file; the instance itself is left as it is.
            if (editable.get())
            {
                FILE.Delete(fileDestination);
                return true;
            }
            return false;
        }

        public void saveAs(String dest, Boolean asReadOnly = false)
        {
            try
            {
                dest = dest.Replace("\\", "/");
                // editable holds the requested lock state only while serializing, so the file
                // records it but the instance keeps its own. For example, saving an editable
                // profile with asReadOnly true writes editable=false and then sets it back to
                // true.
                Boolean wasEditable = editable.get();
                editable.set(!asReadOnly);
                ProfileSerializer.serializeProfile(this, dest);
                editable.set(wasEditable);
                // fileDestination is not changed here, so a later save() still writes to the
                // previous file.
                _changed = false;
            }
            catch (Exception e)
            {
                // Failures are only printed; the caller gets no signal.
                Console.WriteLine(e);
                Console.WriteLine(e.StackTrace);
            }
        }

        public void SetLocked(Boolean locked)
        {
            editable.set(!locked);
        }

        public void makeEditable()
        {
            // softwareVersion is CUSTOM only for the duration of the set and is restored right
            // after.
            SoftwareVersionType oldVersion = softwareVersion;
            softwareVersion = SoftwareVersionType.CUSTOM;
            editable.set(true);
            softwareVersion = oldVersion;
        }

        public Boolean isEditable() { return editable.get(); }

        public void save()
        {
            try
            {
                // An unsaved or never-loaded profile goes to defaultDestination, which has its own
                // file side effect.
                String dest = this.fileDestination != null ? this.fileDestination : defaultDestination();
                ProfileSerializer.serializeProfile(this, dest);
                _changed = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                Console.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// will only be created if user schemas are allowed and the default file does not exist yet
        /// </summary>
        protected void createDefaultSchema()
        {
            // Because editable is set to false before saveAs, saveAs restores false afterwards.
            // The instance therefore stays locked and now points at the default file.
            String fileDest = defaultDestination();
            if (this.allowUserSchemas() && !FILE.Exists(fileDest))
            {
                SoftwareVersionType old = softwareVersion;
                softwareVersion = SoftwareVersionType.CUSTOM;
                fileDestination = fileDest;
                editable.set(false);
                saveAs(fileDest, true);
                softwareVersion = old;
            }
        }

        public String makeProfileString(string generalPrefix = "")
        {
            StringBuilder sb = new StringBuilder();
            // initItems rebuilds the collections first, so the printout reflects the current field
            // values. Collections with no visible entries are left out, and the rest are ordered
            // by grouping key.
            initItems();

            AsciiPrintTree root = new AsciiPrintTree("Settings Used: " + this.getSchemaName());
            foreach (KeyValuePair<String, PropertiesCollection> collection in new List<KeyValuePair<String, PropertiesCollection>>(this.properties).OrderBy(x => x.Value.getGroupingKey()).ToList())
            {
                AsciiPrintTree node = new AsciiPrintTree(collection.Value.getDisplayName());
                List<AsciiPrintTree> subTrees = collection.Value.buildVisibleSubNodes();
                if (subTrees != null && subTrees.Count > 0)
                {
                    node.Nodes.AddRange(subTrees);
                    root.Nodes.Add(node);
                }
            }
            return root.Print(true, generalPrefix);
        }

        public virtual void OnFinishedLoading() { }

        public String getSchemasDir()
        {
            String dir = doGetSchemasDir();
            // A null directory is returned as it is; any other directory is created if missing.
            if (dir != null && !DIRECTORY.Exists(dir)) DIRECTORY.CreateDirectory(dir);
            return dir;
        }

        public virtual String defaultDestination()
        {
            String dir = doGetSchemasDir();
            if (!DIRECTORY.Exists(dir)) DIRECTORY.CreateDirectory(dir);
            // Every call also deletes a file named default.prop in the schemas directory if one
            // exists, then returns the fixed factory-settings file path in that directory.
            if (FILE.Exists(dir + "/default.prop"))
                FILE.Delete(dir + "/default.prop");
            return dir + "/TELVOTRO Factory Settings.prop";
        }

        public virtual void setAsDefaultSchema()
        {
        }

        public String getSchemaName()
        {
            // Drops the folder part and the last five characters, the '.prop' extension:
            // '/s/Night.prop' gives 'Night'. Profiles without user schemas, or never saved or
            // loaded, always report the fixed factory-settings name.
            return allowUserSchemas() && fileDestination != null
                ? (fileDestination.Substring(fileDestination.LastIndexOf("/") + 1) is String s
                ? s.Substring(0, s.Length - 5) : null)
                : "TELVOTRO Factory Settings";
        }

        private void c_CollectionChanged(Object sender, ValueChangedEventArgs e)
        {
            // Profiles that allow no user schemas are saved on every change. _changed is set
            // afterwards anyway, so Changed is still true after that save.
            if (!allowUserSchemas())
            {
                //no changes to the admin settings files will possible, so with in change action save the file.
                save();
            }
            _changed = true;
            _asked = false;
            if (ValueChanged != null) ValueChanged(this, e);
        }

        public static String[] getValidSchemaNamesList(string path, Type profileType)
        {
            AbstractPropertiesProfile[] validSchemata = getValidSchemaList(path, profileType);
            String[] names = new String[validSchemata.Length];
            for (int i = 0; i < validSchemata.Length; i++)
            {
                names[i] = validSchemata[i].getSchemaName();
            }
            return names;
        }

        public static AbstractPropertiesProfile[] getValidSchemaList(string path, Type profileType)
        {
            List<AbstractPropertiesProfile> profiles = new List<AbstractPropertiesProfile>();

            // Only files directly inside path are read. Each one is first waited for via FileUtil,
            // and files that stay unavailable or throw are skipped.
            String[] files = DIRECTORY.GetFiles(path);
            List<ParseProfileTask> schemaTasks = new List<ParseProfileTask>(files.Length);
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = files[i].Replace("\\", "/");
                try
                {
                    if (FileUtil.waitForFileToGetAvailable(files[i], 5)) schemaTasks.Add(new ParseProfileTask(files[i], profileType));
                }
                catch { }
            }
            // Files are parsed in parallel. Each task writes only its own result field, and the
            // results are read after ForEach returns, in file order.
            Parallel.ForEach(schemaTasks, ParseProfileTask.Process);

            foreach (ParseProfileTask pt in schemaTasks)
            {
                AbstractPropertiesProfile cursor = pt.profile;
                // Only an exact type match is kept, so profiles whose type is a subclass of
                // profileType are dropped.
                if (cursor != null && cursor.GetType().Equals(profileType))
                {
                    profiles.Add(cursor);
                }
            }
            return profiles.ToArray();
        }

        /// <summary>
        /// Makes copy() calls run one at a time; they all write temporary files into the same temp
        /// folder.
        /// </summary>
        private static readonly object TEMP_COPY_LOCK = new object();

        /// <summary>
        /// Returns null when the copy cannot be saved or read back.
        /// </summary>
        public AbstractPropertiesProfile copy()
        {
            AbstractPropertiesProfile profile = null;
            lock (TEMP_COPY_LOCK)
            {
                try
                {
                    //temp data
                    String path = System.IO.Path.GetTempPath().Replace("\\", "/");
                    // The file name is the current tick count plus getName, passed through
                    // FileUtil.toValidFileName.
                    path += FileUtil.toValidFileName(DateTime.Now.Ticks.ToString() + getName());
                    //copy, with this schema's lock; saving it leaves this schema's unsaved changes marked
                    Boolean changed = _changed;
                    saveAs(path, !isEditable());
                    _changed = changed;
                    // Reading the temp file back gives an independent instance of the same runtime
                    // type. If anything fails, including load returning null, the catch leaves
                    // profile null.
                    profile = AbstractPropertiesProfile.load(path, GetType());
                    FILE.Delete(path);
                    // The copy points at the original's file, so saving it overwrites that file
                    // rather than the deleted temp file.
                    profile.fileDestination = fileDestination;
                }
                catch { }
            }
            return profile;
        }

        public string getSchemaStorageDir()
        {
            return getSchemasDir();
        }


        public string getParentIdentifier()
        {
            return getName();
        }

        public Int32 CompareTo(AbstractPropertiesProfile other)
        {
            // Locked profiles sort before editable ones, and profiles in the same state sort by
            // schema name. For example, a locked 'Zeta' comes before an editable 'Alpha'.
            if (isEditable().Equals(other.isEditable()))
            {
                return getSchemaName().CompareTo(other.getSchemaName());
            }
            return (isEditable() ? 1 : 0).CompareTo((other.isEditable() ? 1 : 0));
        }

        public static Boolean schemasIsModified(AbstractPropertiesProfile original, AbstractPropertiesProfile current)
        {
            if (original != null && current != null)
            {
                // Compares the full serialized text, which includes the type name, the field names
                // and each property's ToString. A null argument on either side counts as not
                // modified.
                String o = ProfileSerializer.serialize(original);
                String c = ProfileSerializer.serialize(current);
                if (o.SequenceEqual(c))
                {
                    return false;
                }
                else return true;
            }
            return false;
        }

        /// <summary>
        /// One file to parse during getValidSchemaList; profile stays null unless parsing succeeds
        /// with a matching type.
        /// </summary>
        private class ParseProfileTask
        {
            String file;
            public AbstractPropertiesProfile profile;
            Type profileType;
            public ParseProfileTask(String file, Type profileType)
            {
                this.file = file;
                this.profileType = profileType;
            }

            private void process()
            {
                try
                {
                    profile = load(file, profileType);
                    // A mismatch by full type name leaves profile null. So does a null load
                    // result, because its GetType throws and the exception is caught.
                    if (!profile.GetType().FullName.Equals(profileType.FullName))
                    {
                        profile = null;
                    }
                }
                catch { }
            }

            public static void Process(ParseProfileTask task)
            {
                task.process();
            }
        }
    }

}
