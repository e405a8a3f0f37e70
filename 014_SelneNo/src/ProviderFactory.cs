/// <summary>
/// An IPageProvider whose GetPage returns a new CadLorriVanntity2 on each call.
/// </summary>
[LabelAttribute]
internal sealed class ProviderFactory : IPageProvider
{
    public ProviderFactory()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadLorriVanntity2();
    }
}
