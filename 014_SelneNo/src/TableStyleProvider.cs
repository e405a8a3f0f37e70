/// <summary>
/// Supplies a new CadTableStyle on each GetPage call.
/// </summary>
[Label]
internal sealed class TableStyleProvider : IPageSource
{
    public TableStyleProvider()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadTableStyle();
    }
}
