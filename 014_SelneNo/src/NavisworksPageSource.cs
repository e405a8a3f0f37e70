/// <summary>
/// Page source whose GetPage returns a new CadNavisworksModelDef on each call.
/// </summary>
[Label]
internal sealed class NavisworksPageSource : IPageSource
{
	public NavisworksPageSource()
	{
	}

	public CadEntity8 GetPage()
	{
		return new CadNavisworksModelDef();
	}
}
