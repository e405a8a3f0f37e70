/// <summary>
/// Reads an EMF image from a stream container while holding the container's SyncRoot, then applies
/// the load options and any extra settings before returning it.
/// </summary>
internal sealed class EmfImageLoader : SelneNo.IImageLoader
{
    public EmfImageLoader()
    {
    }

    public SelneNo.Image Load(SelneNo.StreamContainer container, SelneNo.LoadOptions options)
    {
        SelneNo.FileFormats.Emf.EmfImage image;
        lock (container.SyncRoot)
        {
            image = (SelneNo.FileFormats.Emf.EmfImage)(object)new EmfLoader(container, false).ReadImage();
            image.SetLoadOptions(options);
            // Extra settings are applied only when both the options and their ExtraSettings are
            // non-null.
            if (options != null && options.ExtraSettings != null)
            {
                image.ApplyExtraSettings(options.ExtraSettings);
            }
        }

        return image;
    }
}
