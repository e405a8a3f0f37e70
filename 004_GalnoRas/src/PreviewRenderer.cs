using System;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using GalnoRas.Watermark.Options;

/// <summary>
/// Provides an abstract base class for the preview page builder implementations which render document pages into an image.
/// </summary>
internal abstract class PreviewRenderer : PreviewRenderer2
{
    private readonly ImageOptionsBase _imageOptionsBase;
    
    /// <summary>
    /// Returns a stream to the internally rendered document page for the specified page number. Must be overridden in the subclass.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <returns>A readable <see cref="Stream"/> of the internally rendered document page.</returns>
    protected abstract Stream CreatePageStream(int pageNumber);

    /// <summary>
    /// Initializes a new instance of the <see cref="PreviewRenderer"/> class.
    /// </summary>
    /// <param name="options">The preview options.</param>
    protected PreviewRenderer(PreviewOptions options) : base(options)
    {
        // Only PNG, JPEG and BMP are supported; any other preview format makes construction throw.
        switch (options.PreviewFormat)
        {
            case PreviewOptions.PreviewFormats.PNG:
                _imageOptionsBase = new PngOptions();
                break;
            case PreviewOptions.PreviewFormats.JPEG:
                _imageOptionsBase = new JpegOptions();
                break;
            case PreviewOptions.PreviewFormats.BMP:
                _imageOptionsBase = new BmpOptions();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Every format is rendered at a resolution of 300 by 300.
        _imageOptionsBase.ResolutionSettings = new ResolutionSetting(300, 300);
    }

    /// <summary>
    /// Gets the image options.
    /// </summary>
    /// <returns>The image options.</returns>
    protected ImageOptionsBase GetImageOptions()
    {
        return _imageOptionsBase;
    }

    /// <inheritdoc />
    protected override void WriteInternalPageToStream(int internalPageNumber, Stream pageStream)
    {
        // Internal page numbers are 1-based, while CreatePageStream takes a 0-based index. For
        // example, page 1 asks for index 0.
        using (var documentPageStream = CreatePageStream(internalPageNumber - 1))
        {
            // Rewinds so the image is read from the start, wherever the stream's position was
            // left.
            documentPageStream.Position = 0;

            using (var image = new ImageContentPart(documentPageStream))
            {
                // Resizes only when a valid size is set and both width and height differ from it.
                // An image matching one dimension is saved at its own size.
                if (HasValidSize() && image.GetWidth() != GetOptions().Width && image.GetHeight() != GetOptions().Height)
                {
                    image.GetImage().Resize(GetOptions().Width, GetOptions().Height);
                }

                // Saved with the options chosen in the constructor, so the output format follows
                // PreviewFormat.
                image.GetImage().Save(pageStream, _imageOptionsBase);
            }
        }
    }
}
