/// <summary>
/// Page source whose GetPage returns a new CadVisualStyle on every call.
/// </summary>
[LabelAttribute]
internal sealed class DefaultFactory13 : IPageSource
{
    public DefaultFactory13()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadVisualStyle();
    }
}
