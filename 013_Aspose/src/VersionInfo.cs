/*
 * Builds the version string from the VersionConstants prefix, a fixed table string, and the
 * suffix.
 */
using System.Text;

internal sealed class VersionInfo
{
    public VersionInfo()
    {
    }

    public static string GetVersionString()
    {
        return VersionConstants.Prefix + StringTable.GetString(2013342408) + VersionConstants.Suffix;
    }
}
