namespace EnvironmentVariables
{
    /// <summary>
    /// Editions of the software, ordered by level: a feature with a minimum edition shows for every
    /// edition that is greater or equal. Invalid is the lowest; ALL the highest.
    /// </summary>
    public enum SoftwareVersionType
    {
        INVALID = -4,
        Invalid = INVALID,
        NOT_SET = -3,
        UNKNOWN = -2,
        Undefined = -1,
        NONE = 0,
        GUI_DEMO,
        V1_canada,
        THIRD_PARTY,
        Pro,
        HTRMS,
        CUSTOM,
        API,
        Test,
        NEWEST_STATE,
        ALL
    }
}
