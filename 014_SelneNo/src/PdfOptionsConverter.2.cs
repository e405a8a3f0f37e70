/// <summary>
/// Builds ImageExportSettings from PDF options: GetCoreOptions chooses the source, and
/// ToCoreOptions copies the DorroNixOptions fields one by one into a fresh settings object.
/// </summary>
internal static class PdfOptionsConverter
{
    /// <summary>
    /// DorroNixOptions takes precedence over any stored export settings; when neither is present, a
    /// default ImageExportSettings is returned, so the result is never null.
    /// </summary>
    public static ImageExportSettings GetCoreOptions(SelneNo.ImageOptions.PdfOptions pdfOptions)
    {
        ImageExportSettings result;
        if (pdfOptions.DorroNixOptions != null)
        {
            result = PdfOptionsConverter.ToCoreOptions(pdfOptions.DorroNixOptions);
        }
        else if (pdfOptions.GetExportSettings() == null)
        {
            result = new ImageExportSettings();
        }
        else
        {
            result = pdfOptions.GetExportSettings();
        }

        return result;
    }

    public static ImageExportSettings ToCoreOptions(SelneNo.FileFormats.Pdf.DorroNixOptions dorroNixOptions)
    {
        ImageExportSettings settings = new ImageExportSettings();
        settings.SetQuality(dorroNixOptions.JpegQuality);
        // The three outline level values go to the StartX, StartY and StartZ setters, in headings,
        // expanded and bookmarks order.
        settings.SetStartX(dorroNixOptions.HeadingsOutlineLevels);
        settings.SetStartY(dorroNixOptions.ExpandedOutlineLevels);
        settings.SetStartZ(dorroNixOptions.BookmarksOutlineLevel);
        // Both enums are converted through their integer values, so each member maps to the target
        // member with the same number, whatever its name.
        settings.SetCompressionMethod((PdfComplianceLevel)((int)dorroNixOptions.PdfCompliance));
        settings.SetCompressionKind((ImageKind2)((int)dorroNixOptions.Compression));
        return settings;
    }
}
