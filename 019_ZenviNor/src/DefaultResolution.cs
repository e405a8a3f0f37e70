using ZenviNor;

/// <exclude />
/// <summary>
/// Represents render settings with special properties to be used from factory methods.
/// </summary>
internal sealed class DefaultResolution : RenderSettings2
{
	public DefaultResolution()
	{
		// Sets 96 by 96 as the default horizontal and vertical resolution.
		SetResolutionSetting(new ResolutionSetting(96.0, 96.0));
		SetPageSetup(PixelFormat2.Standard);
	}
}
