/*
 * Works out the output size in pixels for an image and writes HTML5 output to a stream.
 * CalculateSize takes either the requested page size or the rasterizer's page extent and turns it
 * into pixels at 96 per inch. TryRasterizePage passes the HTML5 options on to DocumentWriter2,
 * which writes the stream.
 */
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class Html5ImageExporter : RasterizerBase<Html5Options> {
	protected override bool TryRasterizePage(Image image, ImageOptionsBase options, Stream stream, ToleranceValue tolerance) {
		// The as-cast gives null for any other options type, and that then throws at the first
		// property read. The three options are copied into TextOptions as they are.
		Html5Options html5Options = options as Html5Options;
		TextOptions textOptions = new TextOptions();
		textOptions.SetContent(html5Options.CanvasTagId);
		textOptions.SetDetectEncoding(html5Options.FullHtmlPage);
		textOptions.SetEncoding(html5Options.Encoding);
		DocumentWriter2.WriteDocument(stream, tolerance, textOptions);
		// Returns false in every case, after writing.
		return false;
	}

	public override SizeF CalculateSize(PageSizingOptions sizing, Image image, CadRasterizationOptions rasterizationOptions, ImageOptionsBase options, int pageIndex, IRasterizer rasterizer, SizeF size) {
		double height = 0d;
		double width = 0d;
		// Starts from the requested size, with a missing dimension taken as 0. Only the PageSize
		// assignment below uses these values, because both are overwritten at the end.
		SizeF result = new SizeF((float)sizing.Width.GetValueOrDefault(), (float)sizing.Height.GetValueOrDefault());
		UnitType sourceUnit = image.UnitType;
		if (sourceUnit == UnitType.Unitless) {
			sourceUnit = image.UnitlessDefaultUnitType;
		}
		// A null override counts as Unitless, which means no override.
		UnitType overrideUnit = sizing.OverrideSourceUnitType ?? UnitType.Unitless;
		double scaledHeight = height;
		double scaledWidth = width;
		if ((sizing.Height != 0d && sizing.Width != 0d) || rasterizationOptions.LayoutPageSizes.Count != 0) {
			rasterizationOptions.PageSize = result;
		}
		// Both dimensions must be positive. A null or non-positive width or height falls back to
		// the page extent instead.
		if (sizing.Width > 0d && sizing.Height > 0d) {
			height = sizing.Height ?? 1d;
			width = sizing.Width ?? 1d;
			if (overrideUnit != UnitType.Unitless) {
				// Converts to inches, then to pixels at 96 per inch. For example, a factor of 0.5
				// and a height of 10 give 10 * 0.5 * 96 = 480.
				double factor = UnitConverter4.GetConversionFactor(overrideUnit, UnitType.Inch);
				scaledHeight = height * factor * 96d;
				scaledWidth = width * factor * 96d;
			} else {
				scaledHeight = height;
				scaledWidth = width;
			}
		} else {
			Vector3D2 extent = rasterizer.GetPageExtent(pageIndex, options);
			height = extent.GetY();
			width = extent.GetX();
			if (sourceUnit != UnitType.Unitless || overrideUnit != UnitType.Unitless) {
				// An override unit takes priority over the image's own unit.
				if (overrideUnit != UnitType.Unitless) {
					sourceUnit = overrideUnit;
				}
				double factor = UnitConverter4.GetConversionFactor(sourceUnit, UnitType.Inch);
				scaledHeight = height * factor * 96d;
				scaledWidth = width * factor * 96d;
			}
		}
		result.Height = (float)scaledHeight;
		result.Width = (float)scaledWidth;
		return result;
	}

	/// <summary>
	/// Reports pixels, which matches the 96-per-inch sizes that CalculateSize returns.
	/// </summary>
	public override UnitType GetUnitType(ImageOptionsBase options) {
		return UnitType.Pixel;
	}
}
