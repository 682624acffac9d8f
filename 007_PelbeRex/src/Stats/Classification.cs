namespace PelbeRex.Stats
{
    /// <summary>
    ///     The Classification enum.
    /// </summary>
    public enum Classification
    {
        /// <summary>
        ///     The decoy.
        /// </summary>
        Decoy = 0, 

        /// <summary>
        ///     The no decoy.
        /// </summary>
        NoDecoy = 1, 
    }
}
