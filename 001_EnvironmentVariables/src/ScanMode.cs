/*
 * Defines the three scan modes: centroid, profile and unknown.
 */
namespace EnvironmentVariables
{
    public enum ScanMode
    {
        Centroid,
        Profile,
        Unknown
    }
}
