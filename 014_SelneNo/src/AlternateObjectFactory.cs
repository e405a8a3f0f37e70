/// <summary>
/// Each GetPage call returns a newly created MTextEntity; no state is kept.
/// </summary>
[Label]
internal sealed class AlternateObjectFactory : IPageProvider
{
	public AlternateObjectFactory()
		:
		base()
	{
	}
	
	public CadEntity5 GetPage()
	{
		return new MTextEntity();
	}
}
