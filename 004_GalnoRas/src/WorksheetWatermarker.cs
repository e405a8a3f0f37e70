/*
 * Applies an image watermark to a spreadsheet worksheet by casting the general arguments and
 * passing them to the inherited Apply.
 */
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Watermarks;

internal sealed class WorksheetWatermarker : WatermarkBase, IWatermarkApplier2<ImageWatermark, SpreadsheetWorksheet>, IWatermarkApplierBase
{
	public void ApplyTo(Watermark watermark, ContentPart part, SettingsCollection settings)
	{
		// An argument of any other type makes its cast throw an InvalidCastException.
		Apply((ImageWatermark)watermark, (SpreadsheetWorksheet)part, settings);
	}
}
