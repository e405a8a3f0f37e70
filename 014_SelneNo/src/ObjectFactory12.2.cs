/// <summary>
/// Returns a new BlockFlipState on every call; nothing is cached.
/// </summary>
[Label]
internal sealed class ObjectFactory12 : IPageSource
{
    public ObjectFactory12()
        {}

    public CadEntity8 GetPage()
    {
        return new BlockFlipState();
    }
}
