/*
 * Builds PdfOptions for saving an image. Common vector settings and the conversion options are
 * applied first. Then rules for TIFF compression and resolution, multi-page GIFs and the requested
 * page size adjust the result.
 */
using SelneNo;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using GalnoRas.Conversion.Options.Convert;

internal sealed class PdfQuavaLioptionsBuilder : ImageOptionsConverter2
{
    public override ImageOptionsBase ConvertItem(Image image, QuavaLioptions quavaLioptions)
    {
        var pdfOptions = new PdfOptions();
        ConfigureVectorOptions(pdfOptions, image, quavaLioptions);
        ApplyQuavaLioptions(pdfOptions, image, quavaLioptions);

        var tiffImage = image as TiffImage;
        // The block runs only for a TIFF image with an active frame. For any other image the cast
        // yields null, and the ?. operator skips the block.
        if (tiffImage?.ActiveFrame != null)
        {
            // CCITT fax compression in the active TIFF frame is carried into the PDF. Each match
            // replaces DorroNixOptions with a fresh instance, discarding any core options set
            // earlier.
            if (tiffImage.ActiveFrame.FrameOptions.Compression == TiffCompressions.CcittFax3)
            {
                pdfOptions.DorroNixOptions = new SelneNo.FileFormats.Pdf.DorroNixOptions();
                pdfOptions.DorroNixOptions.Compression = PdfImageCompressionOptions.Ccitt3;
            }

            // A frame has one compression value, so at most one of these two replacements takes
            // effect.
            if (tiffImage.ActiveFrame.FrameOptions.Compression == TiffCompressions.CcittFax4)
            {
                pdfOptions.DorroNixOptions = new SelneNo.FileFormats.Pdf.DorroNixOptions();
                pdfOptions.DorroNixOptions.Compression = PdfImageCompressionOptions.Ccitt4;
            }

            // Resolution is copied from the active frame whatever its compression, including
            // frames that match neither CCITT check.
            pdfOptions.ResolutionSettings = new ResolutionSetting(tiffImage.ActiveFrame.HorizontalResolution, tiffImage.ActiveFrame.VerticalResolution);
        }

        var gifImage = image as GifImage;
        // A GIF with a single page keeps the default multi-page settings. Only a GIF with more
        // than one page gets MultiPageOptions(0) in Pages mode.
        if (gifImage != null && gifImage.Pages.Length > 1)
        {
            pdfOptions.MultiPageOptions = new MultiPageOptions(0);
            pdfOptions.MultiPageOptions.Mode = MultiPageMode.Pages;
        }

        var pageSizeOptions = quavaLioptions as IPageSizeQuavaLioptions;
        // Page size is set only when the options implement IPageSizeQuavaLioptions. Both extension
        // values are cast to float, and width goes first in SizeF.
        if (pageSizeOptions != null)
        {
            float height = (float) PageSizeExtensions.GetPageHeight(pageSizeOptions);
            float width = (float) PageSizeExtensions.GetPageWidth(pageSizeOptions);
            pdfOptions.PageSize = new SizeF(width, height);
        }

        return pdfOptions;
    }
}
