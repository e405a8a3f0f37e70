/// <summary>
/// Page source whose GetPage builds a new MTextContextDataAttributes on every call.
/// </summary>
internal sealed class DefaultObjectFactory3 : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new MTextContextDataAttributes();
    }
}
