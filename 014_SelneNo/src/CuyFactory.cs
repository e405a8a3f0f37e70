/// <summary>
/// A page source whose GetPage returns a new CadEntity3 on every call.
/// </summary>
[Label]
internal sealed class CuyFactory : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new CadEntity3();
    }
}
