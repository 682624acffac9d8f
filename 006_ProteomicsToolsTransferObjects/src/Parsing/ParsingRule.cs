/*
 * Describes a text layout as an ordered list of tokens: keyword tokens that name fields and split
 * tokens that are literal text between them. It extracts field values from strings with that
 * layout. generate builds a rule from a pattern cut at a delimiter, and doParse walks an input,
 * matching each split token in order and giving the text before it to the keywords that precede
 * it. Rules can be stored as a control-character string or a length-prefixed byte array and
 * rebuilt through generate, and both round trips turn separator support off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CachingFramework;

namespace ProteomicsTools.TransferObjects.Parsing
{
    public class ParsingRule
    {
        /// <summary>
        /// Control characters used as separators in stored rules: the splitter divides keywords,
        /// rule string and name, and the delimiter divides items within a part.
        /// </summary>
        protected static readonly char PARSINGSPLITTER = '\u000E';
        protected static readonly char BINARYDELIMITOR = '\u0012';
        /// <summary>
        /// Kept in pattern order, and empty pieces are never stored; null after the parameterless
        /// constructor.
        /// </summary>
        public readonly ParsingToken[] parsingTokens = null;
        private string ruleName = null;

        private bool supportSeparator = false;

        public ParsingRule(ParsingToken[] token, string ruleName, bool supportSeparator = false)
        {
            this.parsingTokens = token;
            this.ruleName = ruleName;
            this.supportSeparator = supportSeparator;
        }

        public ParsingRule()
        {
        }

        /// <summary>
        /// Built again on each access from the keyword tokens' text; duplicate keywords collapse
        /// into one.
        /// </summary>
        public HashSet<string> Keywords
        {
            get
            {
                HashSet<string> keywords = new HashSet<string>();
                foreach (ParsingToken a in parsingTokens)
                {
                    if (a is KeywordToken)
                    {
                        keywords.Add(a.Token);
                    }
                }
                return keywords;
            }
        }

        public string RuleName
        {
            get
            {
                return this.ruleName;
            }
            set
            {
                this.ruleName = value;
            }
        }

        /// <summary>
        /// Returns one entry per keyword; a keyword not found in the input maps to an empty string.
        /// </summary>
        public Dictionary<string, string> Parse(string toParse)
        {
            int dummy = 0;
            return doParse(toParse, out dummy);
        }

        /// <summary>
        /// Turns each parsed value into a list: for a KeywordSeparatorToken the value is split by
        /// that token's Separator, and any other keyword gives a one-item list.
        /// </summary>
        private Dictionary<string, List<string>> convertParsedToSeparatedParsed(Dictionary<string, string> parsed)
        {
            Dictionary<string, List<string>> separatedParsed = new Dictionary<string, List<string>>();

            foreach (KeyValuePair<string, string> kv in parsed)
            {
                separatedParsed[kv.Key] = new List<string>();
                List<ParsingToken> keywords = this.KeyToken.ToList();

                ParsingToken keyword = keywords.Find(x => x.Token == kv.Key);

                if (keyword is KeywordSeparatorToken)
                {
                    separatedParsed[kv.Key] = kv.Value.Split(((KeywordSeparatorToken)keyword).Separator).ToList();
                }
                else
                {
                    separatedParsed[kv.Key].Add(kv.Value);
                }
            }

            return separatedParsed;
        }

        public Dictionary<string, List<string>> ParseWithSeparators(string toParse, out int missedTokens)
        {
            Dictionary<string, string> parsed = doParse(toParse, out missedTokens);
            return convertParsedToSeparatedParsed(parsed);
        }

        public Dictionary<string, List<string>> ParseWithSeparators(string toParse)
        {
            int dummy = 0;
            Dictionary<string, string> parsed = doParse(toParse, out dummy);
            return convertParsedToSeparatedParsed(parsed);
        }

        public Dictionary<string, string> Parse(string toParse, out int missedTokens)
        {
            return doParse(toParse, out missedTokens);
        }

        /// <summary>
        /// Every keyword starts as an empty string. After an optional leading prefix, each later
        /// split token is searched from pos. When one is found, the trimmed text from pos up to it
        /// goes to each keyword in the run that starts at currentToken and ends before that split
        /// token. Text after the last matched split goes, untrimmed, to the keywords that follow
        /// it. E.g. keyword A, split ", ", keyword B on Smith, 42: the split is at 5, A gets Smith,
        /// pos becomes 7 and B gets 42.
        /// </summary>
        private Dictionary<string, string> doParse(string toParse, out int missedTokens)
        {
            Dictionary<string, string> results = new Dictionary<string, string>();
            foreach (ParsingToken a in parsingTokens)
            {
                if (a is KeywordToken)
                {
                    results[a.Token] = "";
                }
            }

            missedTokens = 0;
            if (parsingTokens.Length > 0)
            {
                int pos = 0;
                int currentToken = 0;
                int start = 0;
                // A leading split token is a prefix and not the end of a field. Parsing starts
                // just after its first occurrence. If the prefix is absent, it counts as missed and
                // parsing starts at the beginning.
                if (parsingTokens[currentToken] is SplitToken)
                {
                    pos = toParse.IndexOf(parsingTokens[currentToken].Token);
                    missedTokens += pos >= 0 ? 0 : 1;
                    pos = pos >= 0 ? pos + parsingTokens[currentToken].Token.Length : 0;
                    currentToken++;
                }

                while ((start = nextSplitTokenIndex(start + 1)) >= 0 && pos <= toParse.Length)
                {
                    int index = toParse.IndexOf(parsingTokens[start].Token, pos);
                    // A split token that is not found leaves pos and currentToken unchanged, so
                    // the keywords before it are filled from the next split token that is found,
                    // while keywords after it get nothing from that match.
                    missedTokens += index >= 0 ? 0 : 1;
                    if (index >= 0)
                    {
                        // The match is passed over when a later split token occurs before it and
                        // this token's text appears more than once in the input; it is then
                        // handled like a token that was not found, but it is not counted as
                        // missed.
                        if (IsAnyOtherKeywordEarlier(toParse, index, pos, start) && !IsKeywordTokenUnique(toParse, parsingTokens[start].Token))
                            continue;
                    }
                    if (index >= 0)
                    {
                        string value = toParse.Substring(pos, index - pos);
                        for (int i = currentToken; i < start && parsingTokens[i] is KeywordToken; i++)
                        {
                            results[parsingTokens[i].Token] = value.Trim();
                        }
                        currentToken = start + 1;
                        // When a longer later split token begins at the match, pos stays on the
                        // match so that token can be matched there; otherwise pos moves past the
                        // split text.
                        if (!isLaterKeyword(toParse, index, start))
                        {
                            pos = index + parsingTokens[start].Token.Length;
                        }
                        else
                        {
                            pos = index;
                        }
                    }
                }
                // The tail loop stops at the first split token, so only the keywords directly
                // after the last matched split receive the remainder.
                if (pos < toParse.Length)
                {
                    string value = toParse.Substring(pos, toParse.Length - pos);
                    for (int i = currentToken; i < parsingTokens.Length; i++)
                    {
                        if (i >= 0 && parsingTokens[i] is KeywordToken)
                        {
                            results[parsingTokens[i].Token] = value;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            // missedTokens ends as the number of split tokens not found plus the keywords that are
            // still empty.
            foreach (KeyValuePair<string, string> kv in results)
            {
                missedTokens += string.IsNullOrEmpty(kv.Value) ? 1 : 0;
            }
            return results;
        }

        /// <summary>
        /// True when the text at position starts with a split token at or after currentToken that
        /// is longer than the current split token, either on its own or in combination with the
        /// current token.
        /// </summary>
        private bool isLaterKeyword(string toParse, int position, int currentToken)
        {
            int start = position;
            bool isLater = false;
            string toCheck = toParse.Substring(start);
            for (int i = currentToken; i < parsingTokens.Length && !isLater; i++)
            {
                if (parsingTokens[i] is SplitToken)
                {
                    string alt = parsingTokens[i].Token;
                    string combination = parsingTokens[currentToken] + alt;
                    isLater = (toCheck.StartsWith(alt) || toCheck.StartsWith(combination)) && parsingTokens[i].Token.Length > parsingTokens[currentToken].Token.Length;
                }
            }
            return isLater;
        }

        /// <summary>
        /// True when any non-blank split token after currentToken occurs, searching from
        /// stringStartingPosition, before position.
        /// </summary>
        private bool IsAnyOtherKeywordEarlier(string toParse, int position, int stringStartingPosition, int currentToken)
        {
            bool isLater = false;
            for (int i = currentToken + 1; i < parsingTokens.Length && !isLater; i++)
            {
                if (parsingTokens[i] is SplitToken && !string.IsNullOrWhiteSpace(parsingTokens[i].Token))
                {
                    int index = toParse.IndexOf(parsingTokens[i].Token, stringStartingPosition);
                    if (index >= 0)
                    {
                        isLater = index < position;
                    }
                }
            }
            return isLater;
        }

        /// <summary>
        /// True when the text occurs at most once; an absent token also counts, since both searches
        /// give -1.
        /// </summary>
        private bool IsKeywordTokenUnique(string toParse, string currentToken)
        {
            int firstIndex = toParse.IndexOf(currentToken);
            int lastIndex = toParse.LastIndexOf(currentToken);

            return firstIndex == lastIndex;
        }

        /// <summary>
        /// Returns the first index at or after currentTokenIndex that holds a split token, or -1
        /// past the end.
        /// </summary>
        private int nextSplitTokenIndex(int currentTokenIndex)
        {
            if (currentTokenIndex >= 0 && currentTokenIndex < parsingTokens.Length)
            {
                if (parsingTokens[currentTokenIndex] is SplitToken)
                {
                    return currentTokenIndex;
                }
                else
                {
                    return nextSplitTokenIndex(currentTokenIndex + 1);
                }
            }
            return -1;
        }

        private int nextKeywordTokenIndex(int currentTokenIndex)
        {
            if (currentTokenIndex >= 0 && currentTokenIndex < parsingTokens.Length)
            {
                if (parsingTokens[currentTokenIndex] is KeywordToken)
                {
                    return currentTokenIndex;
                }
                else
                {
                    return nextSplitTokenIndex(currentTokenIndex + 1);
                }
            }
            return -1;
        }

        /// <summary>
        /// Wraps every keyword in square brackets unless already wrapped, so a keyword name matches
        /// the pattern piece [name]. The pattern is cut at delimiter and empty pieces are dropped.
        /// A piece in the keyword set becomes a keyword token; with supportSeparator and a trailing
        /// three-character group such as [;], it becomes a KeywordSeparatorToken whose keyword is
        /// the text before that group. Any other piece becomes a split token, appended to the
        /// previous token when that one is a split token and the list already holds more than one
        /// token.
        /// </summary>
        public static ParsingRule generate(string parsingString, HashSet<string> keywords, char delimiter, string ruleName = "", bool supportSeparator = false)
        {
            HashSet<string> replaceHashSet = new HashSet<string>();
            foreach (string a in keywords)
            {
                string b = a;
                if (!b.StartsWith("["))
                {
                    b = "[" + b;
                }
                if (!b.EndsWith("]"))
                {
                    b += "]";
                }
                replaceHashSet.Add(b);
            }
            keywords = replaceHashSet;
            string[] split = parsingString.Split(delimiter);
            List<ParsingToken> parsingTokens = new List<ParsingToken>();
            for (int i = 0; i < split.Length; i++)
            {
                if (!string.IsNullOrEmpty(split[i]))
                {
                    if (keywords.Contains(split[i]))
                    {
                        KeywordToken token;
                        if (supportSeparator)
                        {
                            string lastThreeCharacters = split[i].Length > 3 ? split[i].Substring(split[i].Length - 3) : "";
                            if (lastThreeCharacters != "" && lastThreeCharacters[0] == '[' && lastThreeCharacters[2] == ']')
                            {
                                string keyword = split[i].Substring(0, split[i].Length - 3);
                                string sep = lastThreeCharacters;

                                token = new KeywordSeparatorToken(keyword, sep);
                            }
                            else
                            {
                                token = new KeywordToken(split[i]);
                            }
                        }
                        else
                        {
                            token = new KeywordToken(split[i]);
                        }
                        parsingTokens.Add(token);
                    }
                    else
                    {
                        if (parsingTokens.Count > 1 && parsingTokens[parsingTokens.Count - 1] is SplitToken)
                        {
                            parsingTokens[parsingTokens.Count - 1] = new SplitToken(parsingTokens[parsingTokens.Count - 1].Token + split[i]);
                        }
                        else
                        {
                            parsingTokens.Add(new SplitToken(split[i]));
                        }
                    }
                }
            }
            ParsingRule rp = new ParsingRule(parsingTokens.ToArray(), ruleName, supportSeparator);
            return rp;
        }

        /// <summary>
        /// Each token is followed by the delimiter, including the last; keyword tokens are wrapped
        /// in square brackets.
        /// </summary>
        public string getRuleString(char delimiter)
        {
            string retval = "";
            string delim = delimiter.ToString();
            foreach (ParsingToken input in this.parsingTokens)
            {
                string tok = input is KeywordToken ? "[" + input.Token + "]" : input.Token;
                retval += tok + delim;
            }
            return retval;
        }

        /// <summary>
        /// Layout: keywords joined by BINARYDELIMITOR, then PARSINGSPLITTER, the rule string,
        /// PARSINGSPLITTER and the rule name. ParseString reads this form back.
        /// </summary>
        public virtual string getParsableString()
        {
            string keys = "";
            string delim = "";
            foreach (string key in this.Keywords)
            {
                keys += (delim + key);
                delim = BINARYDELIMITOR.ToString();
            }
            string keyRep = getRuleString(BINARYDELIMITOR);
            return keys + PARSINGSPLITTER + keyRep + PARSINGSPLITTER + this.ruleName;
        }

        /// <summary>
        /// Splits into keywords, rule string and an optional name; when there is no third part the
        /// name is empty. The rebuilt rule always has separator support off.
        /// </summary>
        public static ParsingRule ParseString(string parsingString)
        {
            string[] split = parsingString.Split(PARSINGSPLITTER);
            HashSet<string> keywords = new HashSet<string>(split[0].Split(BINARYDELIMITOR));

            string ruleName = "";
            if (!(split.Length < 3))
            {
                ruleName = split[2];
            }

            return generate(split[1], keywords, BINARYDELIMITOR, ruleName, false);
        }

        public ParsingToken[] KeyToken
        {
            get
            {
                return this.parsingTokens.Where(x => x is KeywordToken).ToArray();
            }
        }

        /// <summary>
        /// Writes three parts, each preceded by its byte length: the serialized keyword set, the
        /// rule string joined with BINARYDELIMITOR, and the rule name. ParseBytes reads them back
        /// in the same order.
        /// </summary>
        public byte[] ToByte()
        {
            MemoryStream mem = new MemoryStream();
            HashSet<string> keywords = new HashSet<string>(this.KeyToken.Select(x => x.Token).ToList());
            byte[] data = keywords.objectToByte();
            mem.write(data.Length.toByte());
            mem.write(data);
            data = getRuleString(BINARYDELIMITOR).toByte();
            mem.write(data.Length.toByte());
            mem.write(data);
            data = ruleName.toByte();
            mem.write(data.Length.toByte());
            mem.write(data);
            return mem.ToArray();
        }

        /// <summary>
        /// The name part is optional: when the stream ends after the rule string, the name is empty
        /// and separator support is off.
        /// </summary>
        public static ParsingRule ParseBytes(byte[] bytes)
        {
            MemoryStream mem = new MemoryStream(bytes);
            byte[] b = null;
            int length = mem.readInt();
            HashSet<string> keywords = (HashSet<string>)mem.read(ref b, length).readObject(typeof(HashSet<string>));

            length = mem.readInt();
            string parsingRuleRep = mem.readString(length);

            string ruleName = "";
            if (mem.Position < mem.Length)
            {
                length = mem.readInt();
                ruleName = mem.readString(length);
            }

            return generate(parsingRuleRep, keywords, BINARYDELIMITOR, ruleName, false);
        }
    }

}
