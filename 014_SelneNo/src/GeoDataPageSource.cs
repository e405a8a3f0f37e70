/// <summary>
/// Returns a newly created GeoDataEntity on every GetPage call.
/// </summary>
[Label]
internal sealed class GeoDataPageSource : IPageSource
{
	public GeoDataPageSource()
	{
	}

	public CadEntity8 GetPage()
	{
		return new GeoDataEntity();
	}
}
