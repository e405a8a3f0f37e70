/// <summary>
/// Applies an image watermark to a PDF page, either once or once per tile. With tile options, the
/// page size and the watermark size (converted from pixels to points) go to
/// WatermarkTiler.ComputeTilePoints. Each returned point then overwrites the watermark's X, Y and,
/// when a third value is present, its rotation, before bfbm draws it. The watermark is changed in
/// place, so it keeps the last tile's position and angle. ApplyTo casts to the concrete types and
/// throws on others.
/// </summary>
internal sealed class PdfImageWatermarkApplier : WatermarkStampMapper, IWatermarkApplier2<GalnoRas.Watermark.Watermarks.ImageWatermark, GalnoRas.Watermark.Contents.Pdf.PdfPage>, IWatermarkApplierBase {
	public void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart page, SettingsCollection options)
	{
		Apply((GalnoRas.Watermark.Watermarks.ImageWatermark)watermark, (GalnoRas.Watermark.Contents.Pdf.PdfPage)page, options);
	}
	
	public void Apply(GalnoRas.Watermark.Watermarks.ImageWatermark watermark, GalnoRas.Watermark.Contents.Pdf.PdfPage page, SettingsCollection options) {
		if (watermark.TileOptions != null) {
			GalnoRas.Watermark.Watermarks.TileOptions tile = watermark.TileOptions;
			double pageWidth = page.Width;
			double pageHeight = page.Height;
			double sizeY = UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetY());
			double sizeX = UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetX());
			double wAngle = watermark.RotateAngle;
			var coordinates = WatermarkTiler.ComputeTilePoints(tile, pageWidth, pageHeight, sizeY, sizeX, wAngle, true);
			foreach (var coordinate in coordinates) {
				watermark.X = coordinate.GetX();
				watermark.Y = coordinate.GetY();
				if (coordinate.GetZ().HasValue)
					watermark.RotateAngle = coordinate.GetZ().Value;
				bfbm(watermark, page, options);
			}
		} else {
			bfbm(watermark, page, options);
		}
	}
}
