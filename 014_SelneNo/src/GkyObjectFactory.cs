/// <summary>
/// Each GetPage call returns a new CadLine, typed as CadEntity5.
/// </summary>
[Label]
internal sealed class GkyObjectFactory : IPageProvider
{
	public CadEntity5 GetPage()
	{
		return new CadLine();
	}
}
