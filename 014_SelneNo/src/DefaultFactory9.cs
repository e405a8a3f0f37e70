/// <summary>
/// Page provider returning a new CadPolylineRegistrar on every GetPage call.
/// </summary>
[Label]
internal sealed class DefaultFactory9 : IPageProvider
{
	public DefaultFactory9()
	{
	}

	public CadEntity5 GetPage()
	{
		return new CadPolylineRegistrar();
	}
}
