/// <summary>
/// Pairs a RasterImage3 with a RenderBridge. Both are set only at construction, because the setters
/// are private, and callers read them through the getters.
/// </summary>
internal sealed class RenderContext2
{
	private RasterImage3 primary;

	private RenderBridge settings;

	public RenderContext2(RasterImage3 property, RenderBridge stub)
	{
		SetPrimary(property);
		SetSettings(stub);
	}

	public RasterImage3 GetPrimary()
	{
		return primary;
	}

	private void SetPrimary(RasterImage3 value)
	{
		primary = value;
	}

	public RenderBridge GetSettings()
	{
		return settings;
	}

	private void SetSettings(RenderBridge value)
	{
		settings = value;
	}
}
