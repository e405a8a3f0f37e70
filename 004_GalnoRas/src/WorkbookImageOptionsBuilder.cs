/*
 * Turns conversion options into spreadsheet image-rendering options. Common settings come first:
 * both resolutions, output of a blank page when there is nothing to print, and, for spreadsheet
 * load options only, one page per sheet. A lookup table keyed by the target format then chooses
 * the image type and any settings for that format, with PNG used for any format not in the table.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Cells.Rendering;

using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class WorkbookImageOptionsBuilder : LoadConverterBase<Workbook, ImageOrPrintOptions>
{
    public override ImageOrPrintOptions ConvertItem(Workbook workbook, QuavaLioptions quavaLioptions)
    {
        var options = new ImageOrPrintOptions();
        this.ApplyCommonOptions(options, quavaLioptions);
        this.ApplyFormatOptions(options, quavaLioptions);

        return options;
    }

    private void ApplyCommonOptions(ImageOrPrintOptions options, QuavaLioptions quavaLioptions)
    {
        // quavaLioptions must be ImageQuavaLioptions; any other type makes this cast throw.
        options.HorizontalResolution = ((ImageQuavaLioptions)quavaLioptions).HorizontalResolution;
        options.VerticalResolution = ((ImageQuavaLioptions)quavaLioptions).VerticalResolution;
        // A blank page is rendered even when there is nothing to print, so the output is not
        // empty.
        options.OutputBlankPageWhenNothingToPrint = true;

        // With any other type of load options, OnePagePerSheet keeps the library default.
        var loadOptions = this.LoadOptions as SpreadsheetLoadOptions;
        if (loadOptions != null)
        {
            options.OnePagePerSheet = loadOptions.OnePagePerSheet;
        }
    }

    private void ApplyFormatOptions(ImageOrPrintOptions options, QuavaLioptions quavaLioptions)
    {
        // The table is built on every call. Jpeg and Jpg share one setter, Tif and Tiff share
        // another, and Psd, Ico and Webp are rendered as PNG.
        var dictionary = new System.Collections.Generic.Dictionary<FileType, FormatOptionsHandler>
        {
            { ImageFileType.Bmp, this.SetBmp },
            { ImageFileType.Jpeg, this.SetJpeg },
            { ImageFileType.Jpg, this.SetJpeg },
            { ImageFileType.Tif, this.SetTiff },
            { ImageFileType.Tiff, this.SetTiff },
            { ImageFileType.Psd, this.SetPng },
            { ImageFileType.Ico, this.SetPng },
            { ImageFileType.Gif, this.SetGif },
            { ImageFileType.Webp, this.SetPng },
        };

        // A format missing from the table, such as a non-image type, is rendered as PNG.
        if (dictionary.ContainsKey(quavaLioptions.Format))
        {
            dictionary[quavaLioptions.Format](options, quavaLioptions);
        }
        else
        {
            this.SetPng(options, quavaLioptions);
        }
    }

    private void SetBmp(ImageOrPrintOptions options, QuavaLioptions quavaLioptions)
    {
        options.ImageType = ImageType.Bmp;
    }

    private void SetJpeg(ImageOrPrintOptions options, QuavaLioptions quavaLioptions)
    {
        options.ImageType = ImageType.Jpeg;
        // The JPEG quality comes from the image options' JpegOptions, which again needs
        // ImageQuavaLioptions.
        options.Quality = ((ImageQuavaLioptions)quavaLioptions).JpegOptions.Quality;
    }

    private void SetTiff(ImageOrPrintOptions options, QuavaLioptions quavaLioptions)
    {
        options.ImageType = ImageType.Tiff;
        // The TIFF compression is left to the mapper, which reads it from the conversion options.
        TiffCompressionMapper.ApplyTiffCompression(options, quavaLioptions);
    }

    private void SetPng(ImageOrPrintOptions options, QuavaLioptions quavaLioptions)
    {
        options.ImageType = ImageType.Png;
    }

    private void SetGif(ImageOrPrintOptions options, QuavaLioptions quavaLioptions)
    {
        options.ImageType = ImageType.Gif;
    }

    /// <summary>
    /// All setters share this signature so that they can be stored in the format table.
    /// </summary>
    private delegate void FormatOptionsHandler(ImageOrPrintOptions p0, QuavaLioptions p1);
}
