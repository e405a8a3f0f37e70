/// <summary>
/// Each GetPage call returns a new CadPolylineAltHandler.
/// </summary>
[Label]
internal sealed class DefaultObjectFactory2 : IPageProvider
{
    public DefaultObjectFactory2()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadPolylineAltHandler();
    }
}
