/// <summary>
/// Page source whose GetPage hands back a new CadInsertEntity on every call.
/// </summary>
[Label]
internal sealed class DefaultObjectFactory : IPageSource
{
	public CadEntity8 GetPage()
	{
		return new CadInsertEntity();
	}
}
