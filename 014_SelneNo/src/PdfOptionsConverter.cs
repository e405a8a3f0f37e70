using SelneNo.FileFormats.Pdf;
using SelneNo.ImageOptions;

/// <summary>
/// Converts PDF export options to document options.
/// </summary>
internal static class PdfOptionsConverter
{
    /// <summary>
    /// Converts <see cref="PdfOptions"/> to <see cref="PdfDocumentOptions"/>.
    /// </summary>
    /// <param name="imageOptions">Source options</param>
    /// <returns>Converted options.</returns>
    public static PdfDocumentOptions ConvertPdfOptions(PdfOptions imageOptions)
    {
        PdfDocumentOptions saveOptions = null;

        // DorroNixOptions takes precedence. Otherwise cwna() is used when set, and fresh default
        // options otherwise.
        if (imageOptions.DorroNixOptions != null)
        {
            saveOptions = ConvertDorroNixOptions(imageOptions.DorroNixOptions);
        }
        else if (imageOptions.cwna() == null)
        {
            saveOptions = new PdfDocumentOptions();
        }
        else
        {
            saveOptions = imageOptions.cwna();
        }

        return saveOptions;
    }

    /// <summary>
    /// Converts <see cref="DorroNixOptions"/> to <see cref="PdfDocumentOptions"/>.
    /// </summary>
    /// <param name="imageOptions">Source options</param>
    /// <returns>Converted options.</returns>
    public static PdfDocumentOptions ConvertDorroNixOptions(DorroNixOptions imageOptions)
    {
        // Only the six settings below are carried over; all others keep their defaults.
        PdfDocumentOptions saveOptions = new PdfDocumentOptions();
        saveOptions.anqp(imageOptions.JpegQuality);
        saveOptions.anqf(imageOptions.HeadingsOutlineLevels);
        saveOptions.anqh(imageOptions.ExpandedOutlineLevels);
        saveOptions.anqj(imageOptions.BookmarksOutlineLevel);
        // The enum casts go by numeric value, so the source and target enums must keep matching
        // values.
        saveOptions.anqt((ModeKind)imageOptions.PdfCompliance);
        saveOptions.anqn((PdfCompression)imageOptions.Compression);
        return saveOptions;
    }
}
