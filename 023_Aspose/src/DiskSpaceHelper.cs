using System.IO;

/// <summary>
/// Utility class providing static methods for file size formatting and disk information retrieval.
/// </summary>
internal static class DiskSpaceHelper {

	/// <summary>
	/// Index i means units of 1024 to the power i. The table has five entries, so the largest unit
	/// is 1024^4.
	/// </summary>
	private static readonly string[] sizeSuffixes =
	{
		ResourceCache.Lookup(596689556),
		ResourceCache.Lookup(596816607),
		ResourceCache.Lookup(596816580),
		ResourceCache.Lookup(596816589),
		ResourceCache.Lookup(596816434)
	};

	/// <summary>
	/// Converts a file size in bytes into a human-readable string representation.
	/// </summary>
	/// <param name="bytes">The file size in bytes.</param>
	/// <returns>
	/// A formatted string representing the size in the largest fitting unit.
	/// </returns>
	public static string FormatSize(long bytes) {
		double size = bytes;
		int suffixIndex = 0;
		// Divides until the value is below 1024 or the last suffix is reached. 1536 gives 1.5 with
		// index 1. Negative input stays at index 0.
		for (; size >= 1024 && suffixIndex < sizeSuffixes.Length - 1; suffixIndex++, size /= 1024) { }
		return string.Format(ResourceCache.Lookup(596816443), size, sizeSuffixes[suffixIndex]);
	}

	/// <summary>
	/// Retrieves the total free space available on a disk drive.
	/// </summary>
	/// <param name="driveName">The name of the drive as reported by <see cref="DriveInfo.Name"/>.</param>
	/// <returns>The total free space in bytes, or -1 if the drive is not found or not ready.</returns>
	public static long GetFreeSpace(string driveName) {
		foreach (DriveInfo drive in DriveInfo.GetDrives()) {
			// IsReady is tested first because reading free space from a drive that is not ready
			// throws IOException. Names compare exactly, including any trailing separator.
			if (drive.IsReady && drive.Name == driveName) {
				return
					drive
						.TotalFreeSpace;
			}
		}

		return -1;
	}
}
