/*
 * Turns profiles into nested, brace-delimited text and back, and stores that text encrypted
 * through CryptoWriter and CryptoReader. The key and vector are rebuilt from fixed seeds on every
 * call. serialize writes each property field and each nested profile field in field-name order.
 * deserialize reads the type name and creates the object, then uses findNextPart to walk the
 * nested parts and fill fields by name, recursing for each part. Known property types are parsed
 * by their own parseNew. Nearly all errors are swallowed, so a broken file or field yields null
 * rather than an exception.
 */
using CachingFramework;
using PropertiesManagerNS.PropertyItems;
using System;
using System.Linq;
using System.Reflection;
using CryptoStream_NS;

namespace PropertiesManagerNS.Serialization
{
    public class ProfileSerializer
    {
        /// <summary>
        /// Each object becomes '{' + name + '\x12' + assembly-qualified type name + '\x11' + parts
        /// + '}', and the root has an empty name. Each property field becomes '{' + field name +
        /// '\x12' + short type name + '\x11' + ToString() + '}'; for example, a BoolProperty field
        /// named editable starts '{editable\x12BoolProperty\x11'. Other kinds of fields are not
        /// written. findNextPart matches braces by count, so the text only splits correctly while
        /// braces inside values are balanced.
        /// </summary>
        public static String serialize(Object o, String name="")
        {
            String s = "{"+name + "\x12" + o.GetType().AssemblyQualifiedName + "\x11";
            // Fields are sorted by name so that equal values always give identical text, which
            // schemasIsModified relies on.
            FieldInfo[] fields
                = (from fi in o.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                   orderby fi.Name
                   select fi).ToArray<FieldInfo>();
            foreach (FieldInfo f in fields)
            {
                Object p = f.GetValue(o);
                if (p is IProperty)
                {
                    s += "{" + f.Name + "\x12" + p.GetType().Name + "\x11"
                        + p.ToString() + "}";
                }
                else if (p is AbstractPropertiesProfile)
                {
                    s += serialize(p, f.Name);
                }
            }
            s += "}";
            return s;
        }

        /// <summary>
        /// Fixed seeds for getKey and getVector; a file written with one pair can only be read back
        /// with the same pair.
        /// </summary>
        static readonly Int32 SEED1 = 872164358;
        static readonly Int32 SEED2 = 987214391;

        /// <summary>
        /// The type name sits between the first '\x12' and the next '\x11'. When baseProperty is
        /// given, the text between the first '\x11' and the last '}' is parsed into that existing
        /// property, which is then returned.
        /// </summary>
        public static Object deserialize(String code, Type backupSchemaType=null, IProperty baseProperty=null)
        {
            try
            {
                Int32 s = code.IndexOf('\x12') + 1;
                Int32 l = code.IndexOf('\x11', s) - s;
                String type = code.Substring(s, l);
                if (baseProperty != null)
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    baseProperty.parse(code.Substring(s, l));
                    return baseProperty;
                }
                // Short type names of known property kinds map to their parseNew; the value text
                // is again cut between the first '\x11' and the last '}'.
                if (type.Equals(typeof(DirectoryProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return DirectoryProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(FileProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return FileProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(StringProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return StringProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(QuiCStringParsingRuleProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return QuiCStringParsingRuleProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(StringNamingPatternProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return StringNamingPatternProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(StringParsingRuleProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return StringParsingRuleProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(StringAutoFillProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return StringAutoFillProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(DoubleProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return DoubleProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(IntProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return IntProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(BoolProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    return BoolProperty.parseNew(code.Substring(s, l));
                }
                else if (type.Equals(typeof(ObjectProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    ObjectProperty p = ObjectProperty.parseNew(code.Substring(s, l));
                    // For this and the following kinds, a parsed value of null makes the whole
                    // result null.
                    return p.get()!=null?p:null;
                }
                else if (type.Equals(typeof(EnumProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    EnumProperty p = EnumProperty.parseNew(code.Substring(s, l));
                    return p.get() != null ? p : null;
                }
                else if (type.Equals(typeof(StringChoiceProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    StringChoiceProperty p = StringChoiceProperty.parseNew(code.Substring(s, l));
                    return p.get() != null ? p : null;
                }
                else if (type.Equals(typeof(StringMultiSelectProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    StringMultiSelectProperty p = StringMultiSelectProperty.parseNew(code.Substring(s, l));
                    return p.get() != null ? p : null;
                }
                else if (type.Equals(typeof(ObjectMultiSelectProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    ObjectMultiSelectProperty p = ObjectMultiSelectProperty.parseNew(code.Substring(s, l));
                    return p.get() != null ? p : null;
                }
                else if (type.Equals(typeof(ChoiceProperty).Name))
                {
                    s = code.IndexOf('\x11') + 1;
                    l = code.LastIndexOf('}') - s;
                    ChoiceProperty p = ChoiceProperty.parseNew(code.Substring(s, l));
                    return p.get() != null ? p : null;
                }

                {
                    // Otherwise the name is tried as a full type name, then resolved through
                    // BindChanger, and finally the caller's fallback type is used.
                    Type t = Type.GetType(type);
                    if (t == null) t = CachingFramework.BindChanger.ResolveType(type);
                    if (backupSchemaType != null && t == null) t = backupSchemaType;
                    if (t != null)
                    {
                        // Non-public constructors are allowed. For profiles this runs the full
                        // constructor before any field is filled.
                        Object o = Activator.CreateInstance(t,true);
                        s = code.IndexOf('\x11') + 1;
                        // Stops at the object's own closing brace, which is the last character, or
                        // when no further complete part is found.
                        while (s < code.Length - 1)
                        {
                            String part = findNextPart(code, ref s);
                            if (part != null)
                            {
                                // The field name is the text between the part's opening brace and
                                // its '\x12'; parts that name no field are skipped.
                                String name = part.Substring(1, part.IndexOf('\x12') - 1);
                                FieldInfo fi = GetFieldFromName(o, name);
                                if (fi != null)
                                {
                                    try
                                    {
                                        Object prop = fi.GetValue(o);
                                        Object val = null;
                                        // Existing property instances are refilled in place,
                                        // keeping whatever the constructor set up. Other fields
                                        // get a newly built object, and a nested profile recurses
                                        // through this method. A part that fails to parse comes
                                        // back as null and is written as null; an exception from
                                        // SetValue is ignored.
                                        if (prop != null && prop is IProperty)
                                        {
                                            val = deserialize(part, null, (IProperty)prop);
                                        }
                                        else
                                        {
                                            val = deserialize(part);
                                        }
                                        fi.SetValue(o, val);
                                    }
                                    catch { }
                                }
                            }
                            else s = code.Length;
                        }
                        return o;
                    }
                }
            }
            catch { }

            // Unresolvable types and any exception end here with null.
            return null;
        }

        private static FieldInfo GetFieldFromName(Object obj, String fieldName)
        {
            // Looks the name up among instance fields. If nothing matches, it retries once with
            // the name converted by the helper's DecodeString, and returns null if neither lookup
            // matches.
            FieldInfo fi = obj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(fi == null)
            {
                fieldName = ObfuscationDebugHelper.ObfuscationHelper.DecodeString(fieldName);
                fi = obj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return fi;
        }

        public static void serializeProfile(AbstractPropertiesProfile profile, String destination)
        {
            try
            {

                Byte[] key = getKey(SEED1);
                Byte[] vector = getVector(SEED2);
                CryptoWriter crw = new CryptoWriter(key, vector, destination);
                // The whole text is written as one line; write failures are printed and not
                // rethrown.
                crw.WriteLine(serialize(profile));
                crw.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public static AbstractPropertiesProfile deserializeProfileFromString(String serialized, Type backupSchemaType=null)
        {
            Object o = null;
            try
            {
                o = deserialize(serialized, backupSchemaType);
            }
            catch
            {
                return null;
            }

            // OnFinishedLoading runs only when an object was produced, after every field has been
            // filled.
            if (o != null) ((AbstractPropertiesProfile)o).OnFinishedLoading();
            return (AbstractPropertiesProfile)o;
        }

        public static AbstractPropertiesProfile deserializeProfile(string src, Type backupSchemaType=null)
        {
            Object o=null;
            if (System.IO.File.Exists(src))
            {
                Byte[] key = getKey(SEED1);
                Byte[] vector = getVector(SEED2);
                CryptoReader crr = null;
                // A missing file, or any read or parse failure, yields null; once a reader is
                // opened it is closed in every case.
                try
                {
                    crr = new CryptoReader(key, vector, src);
                    o = deserializeProfileFromString(crr.ReadToEnd(), backupSchemaType);
                }
                catch (Exception) { }
                finally { if (crr != null) crr.Close(); }
            }
            return (AbstractPropertiesProfile)o;
        }

        private static byte[] getKey(Int32 seed)
        {
            // A Random with a fixed seed gives the same sequence each time, so every call returns
            // the same bytes, each from 0 to 254 because Next(255) excludes 255. Length and seed
            // must stay as they are for existing files to remain readable.
            Byte[] key = new Byte[32]; //dont change this !!!
            Random r = new Random(seed);
            for (Byte i = 1; i <= key.Length; i++)
            {
                key[i - 1] = (Byte)r.Next(255);
            }
            return key;
        }

        private static byte[] getVector(Int32 seed)
        {
            // Same scheme as getKey, with a 16-byte result.
            Byte[] vector = new Byte[16];//dont change this !!!
            Random r = new Random(seed);
            for (Byte i = 1; i <= vector.Length; i++)
            {
                vector[i - 1] = (Byte)r.Next(255);
            }
            return vector;
        }

        /// <summary>
        /// Scans from start for the first '{', counts nested braces, and ends at the '}' that
        /// balances it. start is set just past that brace, or to -1 when none is found. For
        /// example, in '{a\x12T\x11{b\x12U\x11v}}' with start on index 5, it returns
        /// '{b\x12U\x11v}' and leaves start at 12, on the final '}'. A '}' met before any '{' also
        /// ends the scan, and null is returned.
        /// </summary>
        internal static String findNextPart(String code, ref Int32 start)
        {
            try
            {
                Int32 si = -1;
                Int32 ei = -1;
                Int32 dive = 0;
                for (Int32 i = start; i < code.Length && ei < 0; i++)
                {
                    if (code[i] == '{' && si == -1)
                    {
                        si = i;
                    }
                    else if (code[i] == '{')
                    {
                        dive++;
                    }
                    else if (code[i] == '}' && dive > 0)
                    {
                        dive--;
                    }
                    else if (code[i] == '}')
                    {
                        ei = i + 1;
                    }
                }
                start = ei;
                return si >= 0 && ei >= 0 && ei<=code.Length? code.Substring(si, ei-si) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
