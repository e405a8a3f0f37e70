/// <summary>
/// Page source that returns a new ImageDefReactor on every GetPage call.
/// </summary>
[Label]
internal sealed class EntityFactory
    : IPageSource
{
    public EntityFactory() : base()
    {
    }

    public CadEntity8 GetPage()
    {
        return new ImageDefReactor();
    }
}
