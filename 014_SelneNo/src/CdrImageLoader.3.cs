/// <summary>
/// Creates a Cdr image from the source container's stream using the given load options.
/// </summary>
internal sealed class CdrImageLoader : SelneNo.IImageLoader
{
    public CdrImageLoader()
    {
    }

    public SelneNo.Image Load(SelneNo.StreamContainer source, SelneNo.LoadOptions options)
    {
        return new SelneNo.FileFormats.Cdr.CdrImage(source.Stream, options);
    }
}
