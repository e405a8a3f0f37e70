/// <summary>
/// Returns a new CadLight from each GetPage call; nothing is cached.
/// </summary>
[LabelAttribute]
internal sealed class DefaultItemFactory2 : IPageProvider
{
    public DefaultItemFactory2()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadLight();
    }
}
