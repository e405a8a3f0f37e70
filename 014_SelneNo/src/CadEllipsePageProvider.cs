/// <summary>
/// Supplies pages by returning a new CadEllipse on every GetPage call.
/// </summary>
[Label]
internal sealed class CadEllipsePageProvider : IPageProvider
{
    public CadEntity5 GetPage()
    {
        return new CadEllipse();
    }
}
