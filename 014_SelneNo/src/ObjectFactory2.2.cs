/// <summary>
/// Page source whose GetPage creates a new CadVbaProject on every call.
/// </summary>
[Label]
internal sealed class ObjectFactory2 : IPageSource
{
	public ObjectFactory2()
	{
	}

	public CadEntity8 GetPage()
	{
		return new CadVbaProject();
	}
}
