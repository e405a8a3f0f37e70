/// <summary>
/// Page source whose GetPage returns a new CadBlockAlignmentGrip on every call.
/// </summary>
[Label]
internal sealed class DefaultElementFactory : IPageSource
{
    public DefaultElementFactory()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadBlockAlignmentGrip();
    }
}
