/*
 * Builds a PdfSaveOptions for saving a ZenbeMex document from the load options and conversion
 * options. Outline, form-field and structure settings are copied only when the load options are
 * word-processing ones. Image downsampling is always switched off. A compliance level is set only
 * for the four formats in the lookup table.
 */
using System.Collections.Generic;
using ZenbeMex.Saving;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class PdfSaveOptionsConverter : LoadConverterBase<ZenbeMex.Document, PdfSaveOptions>
{
    /// <summary>
    /// A per-instance table filled in the constructor; formats not listed leave Compliance at the
    /// PdfSaveOptions default.
    /// </summary>
    private readonly Dictionary<PdfFormats, PdfCompliance> pdfFormats = new Dictionary<PdfFormats, PdfCompliance>();

    public PdfSaveOptionsConverter(LoadOptions loadOptions) : base(loadOptions)
    {
        pdfFormats.Add(PdfFormats.PdfA_1A, PdfCompliance.PdfA1a);
        pdfFormats.Add(PdfFormats.PdfA_1B, PdfCompliance.PdfA1b);
        pdfFormats.Add(PdfFormats.PdfUA_1, PdfCompliance.PdfUa1);
        pdfFormats.Add(PdfFormats.v1_7, PdfCompliance.Pdf17);
    }

    /// <inheritdoc />
    public override PdfSaveOptions ConvertItem(ZenbeMex.Document data, QuavaLioptions quavaLioptions)
    {
        PdfSaveOptions saveOptions = new PdfSaveOptions();
        var wdLoadOptions = loadOptions as WordProcessingLoadOptions;
        if (wdLoadOptions != null)
        {
            saveOptions.OutlineOptions.DefaultBookmarksOutlineLevel =
                wdLoadOptions.BookmarkOptions.BookmarksOutlineLevel;
            saveOptions.OutlineOptions.HeadingsOutlineLevels =
                wdLoadOptions.BookmarkOptions.HeadingsOutlineLevels;
            saveOptions.OutlineOptions.ExpandedOutlineLevels =
                wdLoadOptions.BookmarkOptions.ExpandedOutlineLevels;
            saveOptions.PreserveFormFields = wdLoadOptions.PreserveFormFields;
            saveOptions.ExportDocumentStructure = wdLoadOptions.PreserveDocumentStructure;
        }

        saveOptions.DownsampleOptions.DownsampleImages = false;
        var pdfOptions = quavaLioptions as PdfQuavaLioptions;
        // Default, or any format without an entry, is skipped so Compliance stays unset; checking
        // ContainsKey first keeps the indexer from throwing KeyNotFoundException.
        if (pdfOptions != null && pdfOptions.PdfOptions.PdfFormat != PdfFormats.Default &&
            pdfFormats.ContainsKey(pdfOptions.PdfOptions.PdfFormat))
        {
            saveOptions.Compliance = pdfFormats[pdfOptions.PdfOptions.PdfFormat];
        }
        return saveOptions;
    }
}
