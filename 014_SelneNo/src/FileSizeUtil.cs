/// <summary>
/// Formats a byte count with a unit and looks up the free space of a drive by name.
/// </summary>
internal static class FileSizeUtil
{
    private static readonly string[] units = new string[] { StringTable.GetString(1523047182), StringTable.GetString(1522762719), StringTable.GetString(1522762694), StringTable.GetString(1522762697), StringTable.GetString(1522762672) };
    public static string FormatSize(long size)
    {
        double value = size;
        int unit = 0;
        
        // Divides by 1024 until the value is below 1024 or the last of the five units is reached:
        // 1536 becomes 1.5 with the second unit, and a negative size keeps the first.
        for (; value >= 1024.0 && unit < units.Length - 1; unit++, value /= 1024.0)
        {
        }

        return string.Format(StringTable.GetString(1522762683), value, units[unit]);
    }

    public static long GetFreeSpace(string driveName)
    {
        foreach (global::System.IO.DriveInfo drive in global::System.IO.DriveInfo.GetDrives())
        {
            // The name must equal the drive's Name exactly; -1 comes back when no ready drive
            // matches.
            if (drive.IsReady && drive.Name == driveName)
            {
                return drive.TotalFreeSpace;
            }
        }
        return -1L;
    }
}
