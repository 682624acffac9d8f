namespace EnvironmentVariables
{
    /// <summary>
    /// Which end of a too long name part is cut away: CUT_END keeps the start, CUT_FRONT keeps the end.
    /// </summary>
    public enum VariableCutType
    {
        CUT_FRONT,
        CUT_END
    }
}
