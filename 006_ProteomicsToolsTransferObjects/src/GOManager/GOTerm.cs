/*
 * Loads a Gene Ontology file in OBO text format into a graph of GOTerm objects keyed by id, linked
 * both ways by typed Relation edges. It also keeps a small header of custom key lines (user name,
 * read-only flag, update link) that it can rewrite in place. Constructing a GeneOntology reads the
 * file once; with onlyHeader the read stops at the first [Term] block, and the term map is then
 * built by the first call that needs it and cached until Flush. Header setters and TryUpdate write
 * to a temporary file that then replaces the original. GOTerm can also count its is_a neighbours
 * within a given distance by breadth-first search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CachingFramework;
namespace ProteomicsTools.TransferObjects.GOManager
{
    /// <summary>
    /// Holds a term's def: text split into the quoted description and its bracketed
    /// cross-references; ToString yields only the description.
    /// </summary>
    public class Definition
    {
        public Definition()
        {
        }

        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Maps each reference database prefix to its ids, e.g. the pieces GOC:mah and PMID:1
        /// become {GOC: [mah], PMID: [1]}. Stays null when the def: line has no references.
        /// </summary>
        public Dictionary<string, List<string>> References
        {
            get;
            set;
        }

        public override string ToString()
        {
            return this.Description;
        }
    }

    public class GeneOntology
    {
        public static readonly string GENEONTOLOGYFILEEXTENSION = ".obo";

        public static readonly string GOUSERNAMEKEY = "telvotro_go_username:";
        public static readonly string READONLYKEY = "telvotro_readonly:";
        public static readonly string UPDATEURLKEY = "telvotro_updateurl:";
        public static readonly string DATENAMEKEY = "date:";

        /// <summary>
        /// Header keys that refreshFieldChange drops from the existing header before writing fresh
        /// values; the date key is not among them, so the file's date line is kept.
        /// </summary>
        public static HashSet<string> CUSTOMFIELDS = new HashSet<string> { GOUSERNAMEKEY, READONLYKEY, UPDATEURLKEY };

        /// <summary>
        /// While parsing, a term whose name: equals one of these strings is remembered as the root
        /// for that namespace.
        /// </summary>
        public static readonly string BIO_PROC = "biological_process";
        public static readonly string MOL_FUNC = "molecular_function";
        public static readonly string CEL_COMP = "cellular_component";

        private GOTerm bioProcNode;
        private GOTerm molFuncNode;
        private GOTerm celCompNode;

        private string path;
        private string goUsername;
        /// <summary>
        /// Set from the file's date: line when there is one, and a value that does not parse sets
        /// DateTime.MinValue; otherwise it keeps the construction time. TryUpdate accepts new
        /// content only when its date is later than this.
        /// </summary>
        private DateTime date = DateTime.Now;
        private string updateURL;
        /// <summary>
        /// Reads the file at once; with onlyHeader true only the header fields are set, and the
        /// term map is left to the first id2term access.
        /// </summary>
        public GeneOntology(string path, bool onlyHeader)
        {
            this.path = path;
            readData(onlyHeader);
        }

        /// <summary>
        /// Cached term map; null until a full read finds at least one term, and reset to null by
        /// Flush.
        /// </summary>
        private Dictionary<string, GOTerm> _id2term = null;
        /// <summary>
        /// A null cache triggers a full readData, which also stores the map. If the file holds no
        /// terms the result is null, so every access reads the file again.
        /// </summary>
        private Dictionary<string, GOTerm> id2term
        {
            get
            {
                Dictionary<string, GOTerm> id2term = _id2term;
                if (id2term == null)
                {
                    id2term = readData(false);
                }
                return id2term;
            }
        }

        /// <summary>
        /// Writes the three custom header lines in a fixed order; user name and update link are
        /// skipped when null or empty, while the read-only flag is always written, as True or
        /// False.
        /// </summary>
        private void writeTELVOTROFields(StreamWriter writer)
        {
            TryAddLine(GOUSERNAMEKEY, goUsername, writer);
            TryAddLine(READONLYKEY, isReadonly.ToString(), writer);
            TryAddLine(UPDATEURLKEY, updateURL, writer);
        }

        public string UpdateLink
        {
            get { return updateURL; }
            // Setting the link rewrites the file header at once; whether that rewrite succeeded is
            // not reported.
            set
            {
                updateURL = value;
                refreshFieldChange();
            }
        }

        public Dictionary<string, GOTerm> getAllTerms()
        {
            return id2term;
        }

        /// <summary>
        /// Drops the cached term map so the next lookup reads the file again; header fields keep
        /// their values until then.
        /// </summary>
        public void Flush()
        {
            _id2term = null;
        }

        /// <summary>
        /// Makes a separate instance by reading only the header of the same file; its terms load on
        /// first use.
        /// </summary>
        public GeneOntology Copy()
        {
            return new GeneOntology(path, true);
        }

        /// <summary>
        /// Scans the file line by line. Header key lines outside term blocks set the user name,
        /// date, read-only flag and update link. Each [Term] block is read by the inner loop up to
        /// the next line starting with [, and that line is then examined by the outer loop without
        /// reading a new one. So consecutive [Term] blocks are all handled, and other stanzas such
        /// as [Typedef] are passed over line by line. Each run assigns the header fields again.
        /// </summary>
        private Dictionary<string, GOTerm> readData(bool onlyHeader)
        {
            Dictionary<string, GOTerm> id2term = new Dictionary<string, GOTerm>();
            bool hasbgs = false;

            FileStream filestream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            StreamReader reader = new StreamReader(filestream);

            string line = reader.ReadLine();
            while (line != null)
            {
                if (line.StartsWith(GOUSERNAMEKEY))
                {
                    hasbgs = true;

                    int start = line.IndexOf(':');
                    if (start == -1)
                        continue;
                    goUsername = nocomment(line.Substring(start + 1));
                }
                else if (line.StartsWith(DATENAMEKEY))
                {
                    date = parseDateKeyLine(line);
                }
                else if (line.StartsWith(READONLYKEY))
                {
                    string[] spl = line.Split(':');
                    bool.TryParse(spl[1], out isReadonly);
                }
                else if (line.StartsWith(UPDATEURLKEY))
                {
                    // Keeps everything after the first colon, which belongs to the key, so the
                    // URL's own colons survive; the value is neither trimmed nor stripped of a !
                    // comment.
                    string s1 = line.Substring(line.IndexOf(':') + 1);
                    updateURL = s1;
                }
                // With onlyHeader the scan stops at the first term, so header keys must come
                // before it to be read.
                if (line.Equals("[Term]"))
                {
                    if (onlyHeader)
                        break;

                    GOTerm temp = null;

                    while ((line = reader.ReadLine()) != null)
                    {
                        // A line starting with [ ends this term; it is left in line so the outer
                        // loop sees it next.
                        if (line.StartsWith("["))
                        {
                            break;
                        }

                        int start = line.IndexOf(':');
                        if (start == -1)
                            continue;
                        // Only the block's first id: line creates or fetches the term, with the
                        // value trimmed. Terms first met as is_a or relationship targets are
                        // already in the map and are filled in here. Later id: lines in the block
                        // match no branch and are ignored.
                        if (line.StartsWith("id:") && temp == null)
                        {
                            temp = getTermById(line.Substring(start + 1).Trim(), true, id2term);
                        }
                        else
                        {
                            // Attribute lines that come before the block's id: line have no term
                            // to go to and are dropped.
                            if (temp == null)
                                continue;

                            if (line.StartsWith("name:"))
                            {
                                temp.Name = nocomment(line.Substring(start + 1));
                                if (temp.Name == BIO_PROC)
                                {
                                    bioProcNode = temp;
                                }
                                else if (temp.Name == MOL_FUNC)
                                {
                                    molFuncNode = temp;
                                }
                                else if (temp.Name == CEL_COMP)
                                {
                                    celCompNode = temp;
                                }
                            }
                            else if (line.StartsWith("def:"))
                            {
                                temp.Def = new Definition();
                                string withrefs = nocomment(line.Substring(start + 1));


                                // Expects a quoted description followed by a bracketed reference
                                // list, e.g. "Some text." [GOC:mah, PMID:1], where group 1 is Some
                                // text. and group 2 the bracket part. Without a match both groups
                                // are empty, so Description becomes empty and References stays
                                // null.
                                Regex regex = new Regex("\"([^\"]+)\"\\s+(\\[[^\\]]*\\])");
                                Match m = regex.Match(withrefs);

                                string description = m.Groups[1].ToString();
                                temp.Def.Description = description;

                                string references = m.Groups[2].ToString().Trim(new char[] { '[', ']' });

                                // Spaces are removed so that GOC:mah, PMID:1 splits on commas into
                                // GOC:mah and PMID:1.
                                references = references.Replace(" ", "");

                                if (references.Length < 1)
                                {

                                    continue;
                                }

                                string[] refarr = references.Split(',');
                                Dictionary<string, List<string>> refs = new Dictionary<string, List<string>>();
                                // Every reference is recorded, grouped by its database prefix.
                                {
                                    foreach (string item in refarr)
                                    {
                                        // The first part before a colon is the prefix and the
                                        // second is the id.
                                        string[] kv = item.Split(':');
                                        string key = kv[0];
                                        string val = kv[1];
                                        if (!refs.ContainsKey(key))
                                            refs[key] = new List<string>();
                                        refs[key].Add(val);
                                    }
                                }
                                temp.Def.References = refs;


                            }
                            else if (line.StartsWith("namespace:"))
                            {
                                temp.NameSpace = ManagedGeneAnnotationFile.parseNamespace(nocomment(line.Substring(start + 1)));
                            }
                            else if (line.StartsWith("is_a"))
                            {
                                // For is_a: GO:1 ! name, the text after the first colon without
                                // the ! comment is GO:1. The parent is created if it was not yet
                                // seen, and the edge is stored on both terms: the parent in this
                                // term's parents, and this term in the parent's children.
                                string isa = nocomment(line.Substring(start + 1));
                                GOTerm t2 = getTermById(isa, true, id2term);

                                temp.addParent(new Relation(t2, "is_a"));
                                t2.addChild(new Relation(temp, "is_a"));
                            }
                            else if (line.StartsWith("relationship:"))
                            {
                                //reads line: ex: part_of GO:xxxx
                                string rel = nocomment(line.Substring(start + 1));
                                rel = rel.Trim();
                                // After trimming, part_of GO:1 yields part_of as the type and GO:1
                                // as the target; the edge is stored on both terms with that type,
                                // as in the is_a case.
                                string[] rels = rel.Split(' ');
                                string type = rels[0];
                                GOTerm t1 = getTermById(rels[1], true, id2term);
                                temp.addParent(new Relation(t1, type));
                                t1.addChild(new Relation(temp, type));
                            }


                        }
                    }
                }
                else
                {
                    line = reader.ReadLine();
                }
            }
            reader.Close();
            // Without a user-name line, the name falls back to the file name without its
            // extension.
            if (!hasbgs)
            {
                goUsername = Path.GetFileNameWithoutExtension(path);
            }
            // An empty result, as after a header-only read, is not cached and is returned as null.
            if (id2term.Count > 0)
                _id2term = id2term;
            else
                id2term = null;
            return id2term;
        }

        /// <summary>
        /// Reads the value after the first colon in the form dd:MM:yyyy HH:mm with en-US culture; a
        /// value that does not fit yields DateTime.MinValue.
        /// </summary>
        private static DateTime parseDateKeyLine(string line)
        {
            string val = line.Substring(line.IndexOf(':') + 1).Trim();
            DateTime readDate = DateTime.MinValue;
            if (!DateTime.TryParseExact(val, "dd:MM:yyyy HH:mm", new CultureInfo("en-US"), DateTimeStyles.None, out readDate))
            {
                readDate = DateTime.MinValue;
            }
            return readDate;
        }

        /// <summary>
        /// Copies source into path + tmp, behind the current custom header lines. If a date: line
        /// in source parses to a date not later than the loaded date, copying stops, the temporary
        /// file is deleted and the result is false; a source with no date line is accepted. On
        /// acceptance the original file is replaced. Terms and header values in memory are not
        /// reloaded here; Flush makes the next term lookup read the new file.
        /// </summary>
        public bool TryUpdate(Stream source)
        {
            bool update = false;
            string tempFile = path + "tmp";
            StreamWriter writer = new StreamWriter(tempFile);
            writeTELVOTROFields(writer);
            update = true;
            StreamReader reader = new StreamReader(source);

            string line = null;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith(DATENAMEKEY))
                {
                    DateTime readDate = parseDateKeyLine(line);

                    if (readDate <= this.date)
                    {
                        update = false;
                        break;
                    }
                }
                writer.WriteLine(line);
            }
            writer.Close();
            if (update)
            {
                bool success = false;
                int tri = 0;
                // The replace is retried up to ten times, one second apart, for when the file is
                // briefly locked. When every try fails, the temporary file is deleted and the
                // result reports false.
                while (tri < 10 && !success)
                {
                    try
                    {
                        File.Delete(this.path);
                        File.Move(tempFile, this.path);
                        success = true;
                    }
                    catch
                    {
                        Thread.Sleep(1000);
                    }
                    tri++;
                }
                if (!success)
                    File.Delete(tempFile);
                update = success;
            }
            else
            {
                File.Delete(tempFile);
            }
            return update;
        }

        private void TryAddLine(string key, string value, StreamWriter writer)
        {
            if (!string.IsNullOrEmpty(value))
            {
                writer.WriteLine(key + value);
            }
        }

        private bool isReadonly = false;

        public bool Readonly
        {
            get { return isReadonly; }
        }

        /// <summary>
        /// Writes the current custom fields first, then copies every line of the file except
        /// custom-field lines found before the first [Term]; custom-looking lines inside term
        /// blocks are kept. The copy goes to a system temporary file that then replaces the
        /// original, and any exception makes the result false.
        /// </summary>
        private bool refreshFieldChange()
        {
            bool retval;
            try
            {
                string tempFile = Path.GetTempFileName();
                StreamReader reader = new StreamReader(path);
                StreamWriter writer = new StreamWriter(tempFile);
                bool onlyHeader = true;
                string line;

                writeTELVOTROFields(writer);

                while ((line = reader.ReadLine()) != null)
                {
                    bool isCustomField = false;
                    if (onlyHeader)
                    {
                        foreach (var key in CUSTOMFIELDS)
                        {
                            if (line.StartsWith(key))
                            {
                                isCustomField = true;
                                break;
                            }
                        }
                        if (line.Equals("[Term]"))
                            onlyHeader = false;
                    }
                    if (!isCustomField)
                        writer.WriteLine(line);
                }
                reader.Close();
                writer.Close();
                File.Delete(path);
                File.Move(tempFile, path);
                retval = true;
            }
            catch
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// The result tells whether the file rewrite succeeded; the name in memory changes either
        /// way.
        /// </summary>
        public bool setGoUsername(string username)
        {
            this.goUsername = username;
            return refreshFieldChange();
        }

        public string getGoUsername()
        {
            return goUsername;
        }

        /// <summary>
        /// Returns the stored term; when it is missing and create is true, a new term is created
        /// and added. With create false, a missing id yields null.
        /// </summary>
        private GOTerm getTermById(string id, bool create, Dictionary<string, GOTerm> dic)
        {
            GOTerm term;

            if (!dic.TryGetValue(id, out term) && create)
            {
                term = new GOTerm(id);
                dic.Add(id, term);
            }

            return term;
        }

        /// <summary>
        /// Cuts an OBO trailing comment at the first ! and trims, e.g. GO:1 ! root becomes GO:1.
        /// </summary>
        private static string nocomment(string s)
        {
            int x = s.IndexOf('!');
            if (x != -1)
            {
                s = s.Substring(0, x);
            }

            return s.Trim();
        }
        /// <summary>
        /// Throws KeyNotFoundException for an unknown id; tryGetTermById returns false instead,
        /// also for a null id.
        /// </summary>
        public GOTerm getTermById(string id)
        {
            return id2term[id];
        }
        public bool tryGetTermById(string id, out GOTerm goTerm)
        {
            if (id != null && id2term.ContainsKey(id))
            {
                goTerm = id2term[id];
                return true;
            }
            else
            {
                goTerm = null;
                return false;
            }
        }

        public string FilePath
        {
            get
            {
                return path;
            }
        }

        /// <summary>
        /// Roots are set only by a full read, so after header-only construction they stay null
        /// until the term map has been loaded.
        /// </summary>
        public GOTerm BioProcRoot
        {
            get
            {
                return bioProcNode;
            }
        }

        public GOTerm MolFuncRoot
        {
            get
            {
                return molFuncNode;
            }
        }

        public GOTerm CelCompRoot
        {
            get
            {
                return celCompNode;
            }
        }
    }

    /// <summary>
    /// A node of the ontology graph. Parents and children hold Relation objects of every type, and
    /// the getParents_X and getChildren_X helpers filter them by the exact relation name. Secondary
    /// ids, synonyms, subsets, cross-references and other attributes are returned as the term's own
    /// collections, so callers can change them.
    /// </summary>
    public class GOTerm
    {
        private string id;
        List<string> secondaryIds = new List<string>();
        List<Synonym> synonyms = new List<Synonym>();
        List<Relation> parents = new List<Relation>();
        List<Relation> children = new List<Relation>();
        Dictionary<string, List<string>> dbxRefs = new Dictionary<string, List<string>>();
        List<string> subsets = new List<string>();
        public GOTerm(string id)
        {
            this.id = id;
        }

        public string Id { get { return id; } }
        public string Name { get; set; }

        public GONamespace NameSpace { get; set; }

        public Dictionary<string, List<string>> OtherAttributes
        {
            get
            {
                return otherAttributes;
            }
        }

        public Definition Def { get; set; }

        public bool IsObsolete { get; set; }

        private Dictionary<string, List<string>> otherAttributes = new Dictionary<string, List<string>>();

        public List<Relation> Children
        {
            get { return children; }
        }

        public void addParent(Relation rel)
        {
            parents.Add(rel);
        }

        public void addChild(Relation rel)
        {
            children.Add(rel);
        }

        public void addSecondaryId(string id)
        {
            secondaryIds.Add(id);
        }

        public void addSynonym(Synonym synonym)
        {
            synonyms.Add(synonym);
        }

        public void addSubset(string subset)
        {
            subsets.Add(subset);
        }

        /// <summary>
        /// Returns a new list of the relations whose type equals relType exactly; an unknown type
        /// gives an empty list.
        /// </summary>
        public List<Relation> getParents(string relType)
        {
            return parents.Where(rel => rel.getRelationType() == relType).ToList();
        }

        public List<Relation> getChildren(string relType)
        {
            return children.Where(rel => rel.getRelationType() == relType).ToList();
        }

        public List<string> getSecondaryIds()
        {
            return secondaryIds;
        }

        public List<Synonym> getSynonyms()
        {
            return synonyms;
        }

        public List<string> getSubsets()
        {
            return subsets;
        }

        public Dictionary<string, List<string>> DbxRefs { get { return dbxRefs; } private set { dbxRefs = value; } }

        /// <summary>
        /// Sums the distinct is_a ancestors and descendants within k steps, e.g. k = 1 on a term
        /// with two is_a parents and three is_a children gives 5.
        /// </summary>
        public int countNeighboursUpToDistanceK_IsA(int k)
        {
            return countAncestorsUpToDistanceK_IsA(k, true) + countAncestorsUpToDistanceK_IsA(k, false);
        }

        /// <summary>
        /// Breadth-first walk over is_a edges, upward when isParents is true and downward
        /// otherwise, with each queue entry carrying its distance. Entries at distance k are
        /// recorded but not expanded. Terms enter visited when dequeued, so a term reached by two
        /// paths is counted once. The start term is excluded: k = 0 gives 0, and k = 2 counted from
        /// A on a chain where A is_a B and B is_a C gives 2.
        /// </summary>
        private int countAncestorsUpToDistanceK_IsA(int k, bool isParents)
        {
            Queue<System.Pair<GOTerm, int>> Bfs = new Queue<System.Pair<GOTerm, int>>();
            HashSet<GOTerm> visited = new HashSet<GOTerm>();
            Bfs.Enqueue(new System.Pair<GOTerm, int>(this, 0));
            while (Bfs.Count > 0)
            {
                System.Pair<GOTerm, int> rem = Bfs.Dequeue();
                visited.Add(rem.First);
                if (rem == null || rem.Second >= k)
                {
                    continue;
                }
                var rels = isParents ? rem.First.getParents_IsA() : rem.First.getChildren_IsA();
                foreach (Relation rel in rels)
                {
                    GOTerm current = rel.getTerm();
                    if (visited.Contains(current))
                    {
                        continue;
                    }
                    Bfs.Enqueue(new System.Pair<GOTerm, int>(current, rem.Second + 1));
                }
            }
            return visited.Count - 1;
        }

        /// <summary>
        /// The namespace line is always printed, even when unset; name and definition lines appear
        /// only when present.
        /// </summary>
        public override string ToString()
        {
            return "id: " + this.id + "\n"
                + ((this.Name != null) ? "name: " + this.Name + "\n" : "")
                + "namespace: " + this.NameSpace + "\n"
                + ((this.Def != null) ? "Definition: " + this.Def.ToString() + "\n" : "");
        }

        public List<Relation> getParents_IsA()
        {
            return getParents("is_a");
        }
        public List<Relation> getChildren_IsA()
        {
            return getChildren("is_a");
        }

        public List<Relation> getParents_PartOf()
        {
            return getParents("part_of");
        }
        public List<Relation> getChildren_PartOf()
        {
            return getChildren("part_of");
        }

        public List<Relation> getParents_HasPart()
        {
            return getParents("has_part");
        }
        public List<Relation> getChildren_HasPart()
        {
            return getChildren("has_part");
        }

        public List<Relation> getParents_Regulates()
        {
            return getParents("regulates");
        }
        public List<Relation> getChildren_Regulates()
        {
            return getChildren("regulates");
        }

        public List<Relation> getParents_PositivelyRegulates()
        {
            return getParents("positively_regulates");
        }
        public List<Relation> getChildren_PositivelyRegulates()
        {
            return getChildren("positively_regulates");
        }

        public List<Relation> getParents_NegativelyRegulates()
        {
            return getParents("negatively_regulates");
        }
        public List<Relation> getChildren_NegativelyRegulates()
        {
            return getChildren("negatively_regulates");
        }
    }

    /// <summary>
    /// One end of a typed edge: the term on the other side and the relation type. readData creates
    /// a pair for each edge, one in the child's parents and one in the parent's children.
    /// </summary>
    public class Relation
    {
        private GOTerm outTerm;
        private string relType;

        public Relation(GOTerm term, string relType)
        {
            this.outTerm = term;
            this.relType = relType;
        }
        public GOTerm getTerm()
        {
            return outTerm;
        }

        public string getRelationType()
        {
            return relType;
        }
    }
}
