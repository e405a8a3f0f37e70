/// <summary>
/// Returns a new CadRenderEnvironment from every GetPage call.
/// </summary>
[Label]
internal sealed class SecondaryLuhFactory : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new CadRenderEnvironment();
    }
}
