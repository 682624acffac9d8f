/*
 * Holds one protein record from a FASTA file: its header, its upper-cased sequence, its position
 * in the parent file, a decoy flag and metadata parsed from the header by the parent's parsing
 * rule. Both constructors normalize the input and call initMeta, which fills Meta and the
 * inference group only when a parent with a parsing rule exists. Header and sequence can be
 * written to a stream, dropped from memory, and later re-read by the Sequence, FastaDescription
 * and Meta getters from the parent's cache file at the recorded offset.
 */
using CachingFramework;
using ProteomicsTools.TransferObjects.Interfaces;
using ProteomicsTools.TransferObjects.Parsing;
using ProteomicsTools.TransferObjects.SearchEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ProteomicsTools.TransferObjects
{
    /// <summary>
    /// This represents the entity that is stored in the searchdatabase. With indexes and muliple objects. 	
    /// </summary>
    public class FASTAFileProteinEntry : IProtein, IInferenceGroupingObject
    {
        public FASTAFileProteinEntry(string header, StringBuilder proteinsequence, int parentFastaIndex, ManagedFASTAFile parent, bool isDecoy = false)
        {
            this._header = header;
            // Only this constructor strips a single trailing '*'; for example "mkv*" becomes
            // "MKV". The string constructor keeps the asterisk.
            _proteinsequence = proteinsequence.ToString().ToUpper();

            if (this._proteinsequence.EndsWith("*"))
                _proteinsequence = _proteinsequence.Substring(0, _proteinsequence.Length - 1);

            this.parentFastaIndex = parentFastaIndex;
            this.parent = parent;
            this.isDecoy = isDecoy;
            initMeta();
        }

        public FASTAFileProteinEntry(string header, string proteinsequence, int parentFastaIndex, ManagedFASTAFile parent, bool isDecoy = false)
        {
            this._header = header;
            this._proteinsequence = proteinsequence.ToUpper();
            this.parentFastaIndex = parentFastaIndex;
            this.parent = parent;
            this.isDecoy = isDecoy;
            initMeta();
        }

        public string _header;
        private string _proteinsequence;
        private bool isDecoy;
        private bool isIRT;

        private int parentFastaIndex = 0;
        private ManagedFASTAFile parent = null;
        private string inferenceId = null;
        private Dictionary<string, string> _meta = null;

        private void initMeta()
        {
            // Reading FastaDescription here goes through the cache-loading check, but that check
            // does nothing while _proteinsequence is set, as it is during construction.
            if (parent != null && parent.ParsingRule != null && FastaDescription != null)
            {
                FASTAParsingRule rule = parent.ParsingRule;

                this.Meta = rule.Parse(FastaDescription);
                this.InferenceId = rule.getInferenceGroup(this.Meta);
            }
        }

        #region caching

        /// <summary>
        /// A value of -1 means the entry has not been written; ToCacheStream replaces it with the
        /// stream position, so IsCached becomes true.
        /// </summary>
        private long offset = -1;

        public bool IsCached
        {
            get
            {
                return offset >= 0;
            }
        }

        internal void ToCacheStream(System.IO.Stream stream)
        {
            // Record layout is a byte-length int, the header bytes, a byte-length int, then the
            // sequence bytes. LoadFromCache must read the fields in this same order.
            offset = stream.Position;

            byte[] header = BinaryConverter.toByte(_header);

            BinaryConverter.write(stream, BinaryConverter.toByte(header.Length));
            BinaryConverter.write(stream, header);

            header = BinaryConverter.toByte(_proteinsequence);

            BinaryConverter.write(stream, BinaryConverter.toByte(header.Length));
            BinaryConverter.write(stream, header);
        }

        internal void LoadFromCache(System.IO.Stream stream)
        {
            // Relies on the offset recorded by ToCacheStream. initMeta runs afterwards because
            // ClearCachableObjects also discards Meta.
            stream.Seek(offset, System.IO.SeekOrigin.Begin);

            int byteLenght = BinaryConverter.readInt(stream);

            _header = BinaryConverter.readString(stream, byteLenght);

            byteLenght = BinaryConverter.readInt(stream);

            _proteinsequence = BinaryConverter.readString(stream, byteLenght);

            initMeta();
        }

        public void ClearCachableObjects()
        {
            // Data is dropped only when it can be reloaded from the parent's cache file.
            // inferenceId, index and the flags stay in memory.
            if (this.IsCached && parent != null && parent.cacheLocation != null)
            {
                _proteinsequence = null;
                _header = null;
                _meta = null;
            }
        }

        public string Sequence
        {
            get
            {
                onTheFlyCacheLoading();

                return _proteinsequence;
            }
        }

        private void onTheFlyCacheLoading()
        {
            // A null sequence is the only trigger for a reload, so a non-null sequence is taken to
            // mean the header and Meta are present as well. Each reload opens the cache file
            // read-only and closes it again.
            if (_proteinsequence == null && IsCached && parent != null && parent.cacheLocation != null)
            {
                Stream cacheLocationr = new FileStream(parent.cacheLocation, FileMode.Open, FileAccess.Read, FileShare.Read);
                LoadFromCache(cacheLocationr);
                cacheLocationr.Close();
            }
        }

        #endregion caching

        public ManagedFASTAFile FASTAFile
        {
            get { return parent; }
        }

        public int Index
        {
            get
            {
                return parentFastaIndex;
            }

            set
            {
                parentFastaIndex = value;
            }
        }

        public string FastaDescription
        {
            get
            {
                onTheFlyCacheLoading();
                return _header;
            }
        }

        public Dictionary<string, string> Meta
        {
            get
            {
                onTheFlyCacheLoading();

                return _meta;
            }

            set
            {
                _meta = value;
            }
        }

        public FASTAParsingRule ParsingRule
        {
            get { return parent.ParsingRule; }
        }

        internal ManagedFASTAFile FASTA { get => parent; set => parent = value; }

        public string InferenceId
        {
            get
            {
                // With no parsed or assigned group, each entry forms its own group keyed by its
                // index; for example Index 42 gives "42".
                if (inferenceId == null)
                    return Index.ToString();

                return inferenceId;
            }

            set
            {
                inferenceId = value;
            }
        }

        public bool IsDecoy
        {
            get
            {
                return isDecoy;
            }
        }

        public bool IsIRT
        {
            get
            {
                return isIRT;
            }

            set
            {
                isIRT = value;
            }
        }

        public FASTAFileProteinEntry createDecoy(ProteomicsTools.TransferObjects.SearchEngine.DecoyGenerator decoyGenerator, int index)
        {
            string _proteinsequence = decoyGenerator.GenerateDecoyProtein(this.Sequence);

            // The decoy gets an "INV_" header prefix, the caller's index, the same parent file and
            // IsDecoy set to true.
            FASTAFileProteinEntry entry = new FASTAFileProteinEntry("INV_" + this.FastaDescription, _proteinsequence, index, this.FASTA, true);

            // This is set after construction, so it overrides any group the parsing rule derived
            // from the prefixed header. Target and decoy therefore share one inference group.
            entry.InferenceId = this.InferenceId;

            return entry;
        }

        public IProtein copy()
        {
            // The getters reload cached data first. The constructor reruns initMeta, so isIRT and
            // an InferenceId that was assigned directly rather than parsed are not carried over.
            FASTAFileProteinEntry entry = new FASTAFileProteinEntry(this.FastaDescription, this.Sequence, this.parentFastaIndex, this.parent, this.IsDecoy);

            return entry;
        }
    }
}
