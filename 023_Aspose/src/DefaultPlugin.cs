/// <summary>
/// On construction, registers the extensions string with a ConcretePluginRequest under
/// ImageFormat2.Ico. It reports Ico, accepts only ConcretePluginRequest directories, and returns a
/// new TileBufferWriter on each GetFont call.
/// </summary>
internal sealed class DefaultPlugin : IFontSource, IDirectoryProvider
{
    public DefaultPlugin()
    {
        ImageCodecRegistry.RegisterExtensions(ResourceStrings.GetString(-1405867820), new ConcretePluginRequest(), ImageFormat2.Ico);
    }

    public ImageFormat2 GetDirectory()
    {
        return ImageFormat2.Ico;
    }

    public bool Accepts(BindingSource source, DirectoryBase directory)
    {
        return (object)directory is ConcretePluginRequest;
    }

    public EncoderSettings GetFont()
    {
        return new TileBufferWriter();
    }
}
