/*
 * Keeps a single static on/off switch and builds a title from the product name and version.
 */
using Aspose.Cells;

internal sealed class ModeState
{
	private static bool active;

	public static string BuildTitle()
	{
		return AppInfo.GetProductName() + StringPool.Lookup(-187746057) + AppInfo.GetVersion();
	}

	internal static void SetActive(bool value)
	{
		active = value;
	}

	internal static bool IsActive()
	{
		return active;
	}
}
