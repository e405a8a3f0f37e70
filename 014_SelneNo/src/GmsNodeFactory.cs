/// <summary>
/// Supplies a new CadGroupEntity on each call to GetPage.
/// </summary>
[Label]
internal sealed class GmsNodeFactory : IPageSource
{
	public GmsNodeFactory(){}
	public CadEntity8 GetPage()
	{
		return new CadGroupEntity();
	}
}
