/*
 * Produces preview images by re-encoding one source image stream for every requested page. Each
 * page is resized to the option's width and height when needed and saved as BMP, PNG or JPEG.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using GalnoRas.Redaction.Options;

internal sealed class PreviewImageWriter : PreviewPageRenderer
{
    private readonly Stream imageStream;

    public PreviewImageWriter(PreviewOptions options, Stream imageStream) : base(options)
    {
        this.imageStream = imageStream;
    }

    /// <summary>
    /// The page number is not used, so every page gets the same image from imageStream.
    /// </summary>
    protected override void RenderPage(int pageNumber, Stream output)
    {
        SaveImage(imageStream, GetOptions().PreviewFormat, GetOptions().Width, GetOptions().Height, output);
    }

    public static void SaveImage(Stream source, PreviewOptions.PreviewFormats format, int width, int height, Stream output)
    {
        // BMP is the starting choice. PNG replaces it only for the PNG format, and every other
        // non-BMP format falls through to JPEG.
        ImageOptionsBase saveOptions = new BmpOptions();
        if (format != PreviewOptions.PreviewFormats.BMP)
        {
            if (format == PreviewOptions.PreviewFormats.PNG)
            {
                saveOptions = new PngOptions();
            }
            else
            {
                saveOptions = new JpegOptions();
            }
        }
        using (Image image = ImageLoader10.LoadImageFromStream(source))
        {
            // When both are set, resizes to the exact width and height only when either differs.
            // The aspect ratio is not kept.
            if (width > 0 && height > 0 && (image.Width != width || image.Height != height))
            {
                image.Resize(width, height);
            }
            image.Save(output, saveOptions);
        }
    }
}
