using System;
using SelneNo;
using SelneNo.FileFormats.Djvu;

/// <summary>
/// Reads DjvuPage pixels as ARGB32 only; the raw-data path is unsupported.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class DjvuPageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    [Serialized]
    private int width;

    [Serialized]
    private int height;

    [Serialized]
    private int fileOffset;

    [Serialized]
    private DjvuPage page;

    /// <summary>
    /// Parameterless constructor is kept for the serializer that fills the Serialized fields.
    /// </summary>
    [DefaultConstructor]
    private protected DjvuPageLoader()
    {
    }

    /// <summary>Initializes a new instance of the <see cref="DjvuPageLoader" /> class.</summary>
    /// <param name="page"><see cref="T:SelneNo.FileFormats.Djvu.DjvuPage" /> that will be used to detect page information and originalParentImage.</param>
    /// <param name="defaultWidth">Object width.</param>
    /// <param name="defaultHeight">Object height.</param>
    /// <param name="fileOffset">File offset to data.</param>
    public DjvuPageLoader(DjvuPage page, int defaultWidth, int defaultHeight, int fileOffset)
    {
        // Width and height are stored as given and are not checked against the page.
        width = defaultWidth;
        height = defaultHeight;
        this.fileOffset = fileOffset;
        this.page = page;
    }

    /// <summary>
    /// Gets a value indicating whether raw pixels data available and contains original raw data in the original pixel format.
    /// </summary>
    /// true if raw data available
    public bool IsRawDataAvailable => false;

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    /// <exception cref="T:System.NotSupportedException"></exception>
    public RawDataSettings RawDataSettings => throw new NotSupportedException();

    /// <summary>Loads the partial argb32 pixels.</summary>
    /// <param name="area">The area do download. If not set the whole image will be downloaded</param>
    /// <param name="loader">image part loader interface</param>
    public void LoadPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader loader)
    {
        // The tiler splits area into parts and feeds each to this source; progress is reported
        // through the parent image, so page.ParentImage must be set and must implement
        // IProgressSource or the cast throws.
        IPixelSource handler = new DjvuPageLoader.DjvuPartialLoader(fileOffset, width, height, area, loader);
        RectangleTiler.ProcessRegion(area, handler, (IProgressSource)page.ParentImage);
    }

    /// <summary>
    /// Always throws, consistent with IsRawDataAvailable being false.
    /// </summary>
    public void LoadRawData(Rectangle area, RawDataSettings options, IPartialRawDataLoader loader) => throw new NotSupportedException();

    /// <summary>
    /// Per-request state that ties one area and one loader to the stored file offset and page size.
    /// </summary>
    [Configuration(FormatKind.Binary)]
    internal sealed class DjvuPartialLoader : IPixelSource
    {
        [Serialized]
        private int width;

        [Serialized]
        private int height;

        [Serialized]
        private int fileOffset;

        [Serialized]
        private IPartialArgb32PixelLoader loader;

        [Serialized]
        private Rectangle area;

        [DefaultConstructor]
        private protected DjvuPartialLoader()
        {
        }

        public DjvuPartialLoader(int fileOffset, int defaultWidth, int defaultHeight, Rectangle area, IPartialArgb32PixelLoader loader)
        {
            width = defaultWidth;
            height = defaultHeight;
            this.fileOffset = fileOffset;
            this.loader = loader;
            this.area = area;
        }
    }
}
