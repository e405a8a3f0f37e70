/// <summary>
/// Its GetPage returns a new CadBlockVisibility on every call.
/// </summary>
[Label]
internal sealed class UnderlayObjectFactory : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new CadBlockVisibility();
    }
}
