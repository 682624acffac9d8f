namespace ObfuscationDebugHelper
{
    public static class ObfuscationHelper
    {
        /// <summary>
        /// Gives back the name a stored (possibly obfuscated) name stands for. This build is not
        /// obfuscated, so names stand for themselves.
        /// </summary>
        public static string DecodeString(string name)
        {
            return name;
        }
    }
}
