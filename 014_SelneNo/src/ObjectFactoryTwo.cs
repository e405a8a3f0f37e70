/// <summary>
/// Each GetPage call returns a new CadMlineStyle as a CadEntity8.
/// </summary>
[Label]
internal sealed class ObjectFactoryTwo : IPageSource
{
    public ObjectFactoryTwo()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadMlineStyle();
    }
}
