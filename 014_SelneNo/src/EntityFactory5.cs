/// <summary>
/// Page source whose GetPage builds and returns a new GroupEntity on every call.
/// </summary>
[Label]
internal sealed class EntityFactory5 : IPageSource
{
    public EntityFactory5()
    {
    }

    public CadEntity8 GetPage()
    {
        return new GroupEntity();
    }
}
