/// <summary>
/// Supplies pages by returning a new AlDimObjectContext on each GetPage call.
/// </summary>
[Label]
internal sealed class AlDimObjectContextPageSource : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new AlDimObjectContext();
    }
}
