/*
 * Formats byte counts with binary suffixes up to TiB, and looks up the free space of a ready drive
 * whose name matches exactly, returning -1 when none does.
 */
using System.IO;

internal static class StorageInfo
{
    private static readonly string[] sSizeSuffixes = new string[] { "bytes", "KiB", "MiB", "GiB", "TiB" }; // Longs run out around EiB

    public static string FormatByteSize(long size)
    {
        var sizeDouble = (double)size;
        int i = 0;
        // Divides by 1024 until the value is below 1024 or the suffix reaches TiB. For example,
        // 1536 gives 1.5 KiB, 2^50 stays 1024 TiB, and negative sizes stay in bytes.
        while (sizeDouble >= 1024 && i < sSizeSuffixes.Length - 1)
        {
            i++;
            sizeDouble /= 1024d;
        }

        return string.Format($"{{0:0.### }}{{1}}", sizeDouble, sSizeSuffixes[i]);
    }

    public static long GetFreeSpace(string driveName)
    {
        foreach (var drive in DriveInfo.GetDrives())
        {
            if (!drive.IsReady) continue;
            if (drive.Name == driveName)
                return drive.TotalFreeSpace;
        }

        return -1;
    }
}
