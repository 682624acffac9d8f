using System.Linq;

namespace GuiTemplates.Utils
{
    /// <summary>
    /// Display names may hold only letters A-Z and a-z, digits, '-', '.' and, where allowed, '_'.
    /// </summary>
    public class Validator
    {
        private static bool isAllowed(char c, bool isUnderscoreAllowed)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || (c == '_' && isUnderscoreAllowed);
        }

        public bool isIdentifierNameOk(string name, bool isUnderscoreAllowed)
        {
            return name.All(c => isAllowed(c, isUnderscoreAllowed));
        }

        /// <summary>
        /// The name with every character that is not allowed left out.
        /// </summary>
        public string validateIdentifierName(string name, bool isUnderscoreAllowed)
        {
            return new string(name.Where(c => isAllowed(c, isUnderscoreAllowed)).ToArray());
        }
    }
}
