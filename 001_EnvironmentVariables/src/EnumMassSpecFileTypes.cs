namespace EnvironmentVariables
{
    /// <summary>
    /// Enumeration for the different Mass Spec file types used across programs
    /// </summary>
    public enum EnumMassSpecFileTypes
    {
        /// <summary>
        /// Values follow declaration order, so Biognosys is 0 and Bruker is 7; inserting or moving
        /// a member renumbers every member after it.
        /// </summary>
        [EnumPropertyDisplayName("Biognosys", "")]
        Biognosys,
        [EnumPropertyDisplayName("Thermo", "")]
        Thermo,
        [EnumPropertyDisplayName("ABSciex", "")]
        Absciex,
        [EnumPropertyDisplayName("Waters", "")]
        Waters,
        [EnumPropertyDisplayName("Agilent", "")]
        Agilent,
        /// <summary>
        /// All and Unknown sit between vendor entries, not after them.
        /// </summary>
        [EnumPropertyDisplayName("All", "")]
        All,
        [EnumPropertyDisplayName("Unknown", "")]
        Unknown,
        [EnumPropertyDisplayName("Bruker", "")]
        Bruker,
    }
}
