namespace ProteomicsTools.TransferObjects.Parsing
{
    /// <summary>
    /// One piece of a parsing rule: a keyword naming a field, or split text that ends a field.
    /// </summary>
    public abstract class ParsingToken
    {
        protected ParsingToken(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }

        public override string ToString()
        {
            return Token;
        }
    }

    /// <summary>
    /// Split text: the literal text that ends a field.
    /// </summary>
    public class SplitToken : ParsingToken
    {
        public SplitToken(string token) : base(token)
        {
        }
    }

    /// <summary>
    /// A keyword given as "[name]" (as in rule strings) or "name"; Token is the name without brackets.
    /// </summary>
    public class KeywordToken : ParsingToken
    {
        public KeywordToken(string keyword)
            : base(keyword.Length > 1 && keyword.StartsWith("[") && keyword.EndsWith("]") ? keyword.Substring(1, keyword.Length - 2) : keyword)
        {
        }
    }

    /// <summary>
    /// A keyword whose value is a list; the separator arrives as "[x]".
    /// </summary>
    public class KeywordSeparatorToken : KeywordToken
    {
        public KeywordSeparatorToken(string keyword, string separator) : base(keyword)
        {
            Separator = separator[1];
        }

        public char Separator { get; private set; }
    }
}
