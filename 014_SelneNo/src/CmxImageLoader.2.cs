/// <summary>
/// Represents an object for loading <see cref="SelneNo.FileFormats.Cmx.CmxImage"/> instances.
/// </summary>
internal sealed class CmxImageLoader : SelneNo.IImageLoader
{
    public CmxImageLoader()
    {
    }

    /// <summary>
    /// Each call creates a new CmxImage from the given container and options.
    /// </summary>
    public SelneNo.Image Load(SelneNo.StreamContainer streamContainer, SelneNo.LoadOptions loadOptions)
    {
        return new SelneNo.FileFormats.Cmx.CmxImage(streamContainer, loadOptions);
    }
}
