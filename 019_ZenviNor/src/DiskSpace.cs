/*
 * Formats byte counts with a binary unit suffix and looks up the free space of a named drive
 * through DriveInfo.
 */
using System.IO;

internal static class DiskSpace
{
    private static readonly string[] suffixes =
    {
        ResourceStrings2.GetString(-923277291),
        ResourceStrings2.GetString(-923755010),
        ResourceStrings2.GetString(-923755067),
        ResourceStrings2.GetString(-923755060),
        ResourceStrings2.GetString(-923755053)
    };

    /// <summary>
    ///     Converts the specified bytes.
    /// </summary>
    /// <param name="bytes">The bytes.</param>
    public static string FormatSize(long bytes)
    {
        double result = bytes;
        int suffixIndex = 0;
        // Divides by 1024 until the value is under 1024 or the last suffix is reached; for
        // example, 1,572,864 becomes 1.5 with suffixes[2]. Values under 1024, including negatives,
        // keep suffixes[0].
        while (result >= 1024 && suffixIndex < suffixes.Length - 1)
        {
            suffixIndex++;
            result = result / 1024;
        }
        return string.Format(ResourceStrings2.GetString(-923755046), result, suffixes[suffixIndex]);
    }

    /// <summary>
    ///     Gets the free space of the drive.
    /// </summary>
    /// <param name="drive">The drive.</param>
    public static long GetFreeSpace(string drive)
    {
        var allDrives = DriveInfo.GetDrives();
        foreach (var d in allDrives)
        {
            // The name must match exactly (ordinal and case-sensitive). Drives that are not ready
            // are skipped, and -1 is returned when none matches.
            if (d.IsReady && d.Name == drive)
                return d.TotalFreeSpace;
        }
        return -1;
    }
}
