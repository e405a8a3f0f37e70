/// <summary>
/// IPageSource whose GetPage returns a new BlockMoveActionEntity each call.
/// </summary>
[Label]
internal sealed class LayoutFactory : IPageSource
{
    public LayoutFactory()
    {
    }

    public CadEntity8 GetPage()
    {
        return new BlockMoveActionEntity();
    }
}
