/// <summary>
/// Each GetPage call returns a new CadRenderEnvironmentObject.
/// </summary>
[Label]
internal sealed class ProviderFactory2 : IPageSource
{
    public CadEntity8 GetPage() => new CadRenderEnvironmentObject();
}
