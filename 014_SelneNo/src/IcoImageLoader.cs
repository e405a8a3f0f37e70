using SelneNo;
using SelneNo.FileFormats.Ico;

/// <summary>
/// Loads <see cref="IcoImage"/>.
/// </summary>
internal sealed class IcoImageLoader : IImageLoader
{
    /// <summary>
    /// Loads image from stream container.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <param name="loadOptions">Load options.</param>
    /// <returns>Loaded image.</returns>
    public Image Load(StreamContainer container, LoadOptions loadOptions)
    {
        IconHeader iconHeader = IconHeader.ReadFrom(container);
        // The array length and the loop bound both come from ReadCount(), which is called again on
        // every pass. The loop relies on it returning the same count each time.
        BinaryHeader[] iconDirectoryEntries = new BinaryHeader[iconHeader.ReadCount()];

        for (int i = 0; i < iconHeader.ReadCount(); i++)
        {
            // Directory entries are read one after another, straight after the header, so the
            // array keeps the order they have in the stream.
            iconDirectoryEntries[i] = BinaryHeader.FromStream(container);
        }

        return new IcoImage(iconDirectoryEntries);
    }
}
