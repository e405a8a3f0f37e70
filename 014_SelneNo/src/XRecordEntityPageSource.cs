/// <summary>
/// Supplies pages by returning a new XRecordEntity on each GetPage call.
/// </summary>
[Label]
internal sealed class XRecordEntityPageSource : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new XRecordEntity();
    }
}
