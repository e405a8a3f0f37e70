using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Options.Spreadsheet;
using GalnoRas.Watermark.Watermarks;

/// <summary>
/// Handler for a watermark on a spreadsheet.
/// </summary>
internal sealed class SpreadsheetTextWatermarkRenderer : WatermarkApplier2, IWatermarkApplier2<TextWatermark, SpreadsheetWorksheet>, IWatermarkApplierBase
{
    #region  Public Methods 
    /// <summary>
    /// Adds watermark for document content.
    /// </summary>
    /// <param name="watermark">Text watermark</param>
    /// <param name="contentPart">Content part</param>
    /// <param name="options">Options</param>
    public void ApplyTo(GalnoRas.Watermark.Watermark watermark, ContentPart contentPart, SettingsCollection options)
    {
        // A non-null watermark that is not a TextWatermark, or a part that is not a
        // SpreadsheetWorksheet, makes these casts throw InvalidCastException.
        this.ApplyTo((TextWatermark)watermark, (SpreadsheetWorksheet)contentPart, options);
    }

    /// <summary>
    /// Adds watermark for document content.
    /// </summary>
    /// <param name="watermark">Text watermark</param>
    /// <param name="worksheet">Spreadsheet worksheet</param>
    /// <param name="options">Options</param>
    public void ApplyTo(TextWatermark watermark, SpreadsheetWorksheet worksheet, SettingsCollection options)
    {
        // Text watermarks on worksheets always go through the tiled layout.
        this.ApplyTiled(watermark, worksheet, options);
    }
    #endregion

    #region  Private Methods 
    private static void AddWatermarkToVectorText(Aspose.Cells.Drawing.Shape shape, SpreadsheetTextEffects textEffects)
    {
        // Only the line format of the effects is applied. A null effects object leaves the shape
        // unchanged.
        if (textEffects != null)
        {
            ApplyLineFormat(shape, textEffects.LineFormat);
        }
    }
    #endregion
}
