/// <summary>
/// FormatSize scales a byte count by 1024 into one of five unit labels. GetFreeSpace returns the
/// free space of the ready drive whose name matches exactly, or -1 if none does.
/// </summary>
internal static class StorageHelper
{
	private static readonly string[] sizeUnits = new string[5] { StringTable.DecodeString(2109489834), StringTable.DecodeString(2109688908), StringTable.DecodeString(2109688949), StringTable.DecodeString(2109688930), StringTable.DecodeString(2109688939) };

	public static string FormatSize(long bytes)
	{
		double num = bytes;
		int num2 = 0;
		// For example, 1536 becomes 1.5 with the second label; negative counts stay in the first.
		while (num >= 1024.0 && num2 < sizeUnits.Length - 1)
		{
			num /= 1024.0;
			num2++;
		}
		return string.Format(StringTable.DecodeString(2109686672), num, sizeUnits[num2]);
	}

	public static long GetFreeSpace(string driveName)
	{
		foreach (System.IO.DriveInfo driveInfo in System.IO.DriveInfo.GetDrives())
		{
			if (driveInfo.IsReady && driveInfo.Name == driveName)
			{
				return driveInfo.TotalFreeSpace;
			}
		}
		return -1L;
	}
}
