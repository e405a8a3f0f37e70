/// <summary>
/// Feature switch whose IsEnabled check always returns false.
/// </summary>
internal static class FeatureSwitch
{
	internal static bool IsEnabled()
	{
		return false;
	}
}
