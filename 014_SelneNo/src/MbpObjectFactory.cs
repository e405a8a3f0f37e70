/// <summary>
/// Returns a new MultiLeaderStyle on every GetPage call.
/// </summary>
[Label]
internal sealed class MbpObjectFactory : IPageProvider
{
	public MbpObjectFactory()
	{
	}

	public CadEntity5 GetPage()
	{
		return new MultiLeaderStyle();
	}
}
