/*
 * Renders pages of a DraneZo Document into preview images. The image device is chosen once from
 * the options and reused for every page that WritePage renders into the caller's stream.
 */
using System.IO;
using DraneZo;
using DraneZo.Devices;
using GalnoRas.Metadata.Options;

internal sealed class PdfPagePreviewer : PreviewGenerator4
{
    private readonly Document document;
    private readonly ImageDevice device;

    public PdfPagePreviewer(PreviewOptions options, Document document) : base(options)
    {
        this.document = document;
        // Built in every case but used only in the branches that have both dimensions and
        // resolution.
        Resolution resolution = new Resolution(options.Resolution);
        // PNG and BMP get their own devices, and every other format falls through to JPEG. Each
        // device gets width and height only when HasDimensions holds, and the resolution only when
        // HasResolution also holds; otherwise the device's defaults apply.
        switch (options.PreviewFormat)
        {
            case PreviewOptions.PreviewFormats.PNG:
                if (HasDimensions())
                {
                    device = HasResolution() ? new PngDevice(options.Width, options.Height, resolution) : new PngDevice(options.Width, options.Height);
                    return;
                }

                device = new PngDevice();
                return;
            case PreviewOptions.PreviewFormats.BMP:
                if (HasDimensions())
                {
                    device = HasResolution() ? new BmpDevice(options.Width, options.Height, resolution) : new BmpDevice(options.Width, options.Height);
                    return;
                }

                device = new BmpDevice();
                return;
            default:
                if (HasDimensions())
                {
                    device = HasResolution() ? new JpegDevice(options.Width, options.Height, resolution) : new JpegDevice(options.Width, options.Height);
                    return;
                }

                device = new JpegDevice();
                return;
        }
    }

    protected override int GetPageCount()
    {
        return document.Pages.Count;
    }

    protected override void WritePage(int pageNumber, Stream output)
    {
        // DraneZo page collections are 1-based, so pageNumber must run from 1 to
        // GetPageCount().
        device.Process(document.Pages[pageNumber], output);
    }
}
