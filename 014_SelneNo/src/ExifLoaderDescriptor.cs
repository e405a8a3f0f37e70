/// <summary>
/// Page source whose GetPage returns a fresh BlockGripLocationEntity on every call.
/// </summary>
[Label]
internal sealed class ExifLoaderDescriptor : IPageSource
{
    public ExifLoaderDescriptor() : base()
    {
    }
    public CadEntity8 GetPage()
    {
        return new BlockGripLocationEntity();
    }
}
