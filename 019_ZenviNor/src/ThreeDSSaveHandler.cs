/*
 * Saves an image in 3DS form through ThreeDSExporter and reports inches as units; the page method
 * returns false after exporting.
 */
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class ThreeDSSaveHandler : RasterizerBase<ThreeDSOptions>
{
	public override UnitType GetUnitType(ImageOptionsBase options)
	{
		return UnitType.Inch;
	}

	protected override bool TryRasterizePage(Image image, ImageOptionsBase options, Stream stream, ToleranceValue tolerance)
	{
		new ThreeDSExporter(stream, options, image).Accept(tolerance);
		return false;
	}
}
