/// <summary>
/// Implements IPageSource by returning a new DataDictionaryObject from every GetPage call.
/// </summary>
[Label]
internal sealed class CadEntityFactory3 : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new DataDictionaryObject();
    }
}
