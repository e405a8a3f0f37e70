/*
 * Puts an image watermark onto a spreadsheet worksheet by tiling it. ApplyTo casts the general
 * watermark and content to these types and throws InvalidCastException for other types. Apply then
 * passes them to ApplyTiled.
 */
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Watermarks;

internal sealed class SpreadsheetImageWatermarkApplier2 : WatermarkApplier2, IWatermarkApplier2<ImageWatermark, SpreadsheetWorksheet>, IWatermarkApplierBase
{
    public void ApplyTo(Watermark watermark, ContentPart content, SettingsCollection settings)
    {
        Apply((ImageWatermark)watermark, (SpreadsheetWorksheet)content, settings);
    }

    public void Apply(ImageWatermark watermark, SpreadsheetWorksheet content, SettingsCollection settings)
    {
        ApplyTiled(watermark, content, settings);
    }
}
