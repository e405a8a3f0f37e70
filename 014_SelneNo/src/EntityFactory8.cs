/// <summary>
/// GetPage returns a new CadSectionManager on every call.
/// </summary>
[Label]
internal sealed class EntityFactory8 : IPageSource
{
    public EntityFactory8() { }

    public CadEntity8 GetPage()
    {
        return new CadSectionManager();
    }
}
