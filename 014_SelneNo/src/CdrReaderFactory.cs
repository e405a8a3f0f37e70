/// <summary>
/// Supplies a new CadPage each time a page is requested.
/// </summary>
[Label]
internal sealed class CdrReaderFactory : IPageProvider
{
    public CdrReaderFactory()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadPage();
    }
}
