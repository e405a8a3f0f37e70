/// <summary>
/// Each GetPage call returns a new fht object, typed as CadEntity5.
/// </summary>
[Label]
internal sealed class FhtObjectFactory : IPageProvider
{
	public CadEntity5 GetPage()
	{
		return new fht();
	}
}
