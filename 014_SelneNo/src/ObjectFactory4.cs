/// <summary>
/// Page source whose GetPage returns a fresh CadTable on every call.
/// </summary>
[Label]
internal sealed class ObjectFactory4 : IPageSource
{
	public ObjectFactory4()
	{
	}

	public CadEntity8 GetPage()
	{
		return new CadTable();
	}
}
