using System.IO;

internal static class FileSizeHelper
{
    private static readonly string[] _byteSuffixes = { StringDecoder.DecodeString(312641505), StringDecoder.DecodeString(312923908), StringDecoder.DecodeString(312923933), StringDecoder.DecodeString(312923922), StringDecoder.DecodeString(312923947) };
    /// <summary>
    /// Divides by 1024 until the value is below 1024 or the last suffix is reached. 1536 gives 1.5
    /// with the second suffix. Negative sizes never enter the loop.
    /// </summary>
    public static string FormatByteSize(long byteCount)
    {
		double value = byteCount;
		int index = 0; // Start at bytes

		// Keep doing this while the size is at least 1024 (to find the most suitable size format)
		while (value >= 1024 && index < _byteSuffixes.Length - 1)
		{
			index++;
			value /= 1024;
		}

        return string.Format(StringDecoder.DecodeString(312923936), value, _byteSuffixes[index]);
	}
	/// <summary>
	/// driveLetter must equal DriveInfo.Name exactly. Drives that are not ready are skipped, and -1
	/// means no ready drive matched.
	/// </summary>
	public static long GetFreeSpaceForDrive(string driveLetter)
	{
		DriveInfo[] allDrives = DriveInfo.GetDrives();

		foreach (DriveInfo drive in allDrives)
		{
			if (drive.IsReady)
			{
				if (drive.Name == driveLetter)
				{
					return drive.TotalFreeSpace;
				}
			}
		}

		return -1;
	}
}
