/// <summary>
/// Returns a new CadProxyObject, typed as CadEntity8, on every GetPage call.
/// </summary>
[Label]
internal sealed class DefaultLayerFactory : IPageSource
{
	public CadEntity8 GetPage()
	{
		return new CadProxyObject();
	}
}
