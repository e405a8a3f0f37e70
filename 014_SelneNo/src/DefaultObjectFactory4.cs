/// <summary>
/// Each GetPage call returns a newly created CadVertex; no state is kept.
/// </summary>
[Label]
internal sealed class DefaultObjectFactory4 : IPageProvider
{
	public DefaultObjectFactory4()
		:
		base()
	{
	}
	
	public CadEntity5 GetPage()
	{
		return new CadVertex();
	}
}
