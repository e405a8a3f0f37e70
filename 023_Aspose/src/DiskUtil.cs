/*
 * Formats byte counts with a unit suffix taken from resource strings, and reports the free space
 * of a drive named exactly as DriveInfo names it.
 */
using System.IO;

internal static class DiskUtil
{
    private static readonly string[] sizeUnits =
    {
        ResourceStrings.GetString(-1405730908),
        ResourceStrings.GetString(-1405848634),
        ResourceStrings.GetString(-1405848625),
        ResourceStrings.GetString(-1405848620),
        ResourceStrings.GetString(-1405848611)
    };

    /// <summary>
    /// Divides by 1024 until the value is below 1024 or the last unit is reached. For example, 1536
    /// becomes 1.5 with the second unit. Values beyond the last unit stay at 1024 or more.
    /// </summary>
    public static string FormatBytes(long bytes)
    {
        double size = bytes;
        int unit = 0;
        for (; (size >= 1024.0) && (unit < (sizeUnits.Length - 1)); unit++, size /= 1024.0)
        {
        }

        return string.Format(ResourceStrings.GetString(-1405848606), size, sizeUnits[unit]);
    }

    /// <summary>
    /// Drives that are not ready are skipped. Returns -1 when no ready drive has exactly this name.
    /// </summary>
    public static long GetFreeSpace(string driveName)
    {
        foreach (DriveInfo drive in DriveInfo.GetDrives())
        {
            if (drive.IsReady && (drive.Name == driveName))
            {
                return drive.TotalFreeSpace;
            }
        }

        return -1L;
    }
}
