/// <summary>
/// Page provider whose GetPage creates a new CadViewport on every call.
/// </summary>
[Label]
internal sealed class SeqendEntityFactory : IPageProvider
{
	public SeqendEntityFactory()
	{
	}

	public CadEntity5 GetPage()
	{
		return new CadViewport();
	}
}
