/// <summary>
/// Registers ODG loading: a stream is accepted when OdContentLoader.TryLoad returns true for it as
/// ODG with the given load options, and each CreateInstance call returns a new OdgImageLoader.
/// </summary>
internal sealed class OdgImageLoaderDescriptor : SelneNo.IImageLoaderDescriptor
{
    public SelneNo.FileFormat SupportedFormat
    {
        get { return SelneNo.FileFormat.Odg; }
    }

    public bool CanLoad(SelneNo.StreamContainer streamContainer, SelneNo.LoadOptions loadOptions)
    {
        return OdContentLoader.TryLoad(streamContainer.Stream, SelneNo.FileFormat.Odg, null, loadOptions);
    }

    public SelneNo.IImageLoader CreateInstance()
    {
        return new OdgImageLoader();
    }
}
