/// <summary>
/// Returns a new CadPolylineEntity on every GetPage call.
/// </summary>
[Label]
internal sealed class GenericObjectFactory : IPageProvider
{
	public GenericObjectFactory()
	{
	}

	public CadEntity5 GetPage()
	{
		return new CadPolylineEntity();
	}
}
