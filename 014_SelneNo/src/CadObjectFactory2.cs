/// <summary>
/// Implements IPageSource by returning a new CadFieldListEntity from every GetPage call.
/// </summary>
[Label]
internal sealed class CadObjectFactory2 : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new CadFieldListEntity();
    }
}
