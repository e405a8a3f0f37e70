using System;

/// <summary>
/// Static product profile, name, revision and build date; the instance constructor sets none of
/// them.
/// </summary>
internal sealed class ReleaseInfo
{
	public static ProductProfile ActiveProfile;
	public static string ProductName;
	public static string Revision;
	public static DateTime BuildDate;

	public ReleaseInfo()
	{
	}
}
