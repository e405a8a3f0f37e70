using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Watermarks;

/// <summary>
/// Puts an image watermark into a worksheet as a header/footer picture: the untyped ApplyTo casts
/// and forwards, and the typed one renders bytes, creates the picture and sizes it from the built
/// result.
/// </summary>
internal sealed class SpreadsheetImageWatermarkApplier : SpreadsheetWatermarkBuilder, IWatermarkApplier2<ImageWatermark, SpreadsheetWorksheet>, IWatermarkApplierBase
{
	private StreamSlice cachedImage;

	private byte[] cachedBytes;

	public void ApplyTo(Watermark watermark, GalnoRas.Watermark.Contents.ContentPart part, SettingsCollection settings)
	{
		ApplyTo((ImageWatermark)watermark, (SpreadsheetWorksheet)part, settings);
	}

	public void ApplyTo(ImageWatermark watermark, SpreadsheetWorksheet worksheet, SettingsCollection settings)
	{
		byte[] array;
		// The last rendered slice and its bytes are cached, so ToBytes runs only when RenderImage
		// yields a slice that compares unequal with the cached one.
		if (cachedImage != watermark.RenderImage())
		{
			array = watermark.RenderImage().ToBytes();
			cachedBytes = array;
			cachedImage = watermark.RenderImage();
		}
		else
		{
			array = cachedBytes;
		}
		global::Aspose.Cells.Drawing.Picture picture = SpreadsheetWatermarkBuilder.CreatePicture("&G", array, watermark, worksheet);
		WatermarkBase2 result = watermark.BuildResult(new SpreadsheetPageSetupAdapter(worksheet.PageSetup));
		result.bnyf(0.0);
		picture.WidthPt = result.bnyf().aiqy();
		picture.HeightPt = result.bnyf().aiqx();
	}
}
