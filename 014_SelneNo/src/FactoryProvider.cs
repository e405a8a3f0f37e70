/// <summary>
/// Returns a new CadLoftedSurface, typed as CadEntity5, on every GetPage call.
/// </summary>
[Label]
internal sealed class FactoryProvider : IPageProvider
{
    public CadEntity5 GetPage()
    {
        return new CadLoftedSurface();
    }
}
