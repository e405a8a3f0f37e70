using SelneNo;
using SelneNo.FileFormats.Wmf;

/// <summary>
/// Loads Microsoft Windows Metafile <see cref="WmfImage"/>.
/// </summary>
internal sealed class WmfImageLoader : IImageLoader
{
    /// <summary>
    /// Loads the image from the stream container.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <param name="loadOptions">Load options.</param>
    /// <returns>The image that has been loaded.</returns>
    public Image Load(StreamContainer container, LoadOptions loadOptions)
    {
        WmfImage wmfImage;
        // Reading happens under the container's SyncRoot, so other users of the shared stream
        // cannot move its position while the image is being read.
        lock (container.SyncRoot)
            wmfImage = (WmfImage) new WmfImageLoader2(container.Stream).LoadImage();

        // license data if needs
        if (loadOptions is { VentureLicense: not null })
            wmfImage.ApplyHandler(loadOptions.VentureLicense);
        return wmfImage;
    }
}
