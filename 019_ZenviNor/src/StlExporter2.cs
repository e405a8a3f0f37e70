/*
 * Writes a page as STL in millimetres by passing the output stream, options and image to
 * StlExporter; TryRasterizePage always returns false.
 */
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class StlExporter2 : RasterizerBase<StlOptions>
{
	public override UnitType GetUnitType(ImageOptionsBase options)
	{
		return UnitType.Millimeter;
	}

	protected override bool TryRasterizePage(Image image, ImageOptionsBase options, Stream res, ToleranceValue colorDefault)
	{
		new StlExporter(res, options, image).Export(colorDefault);
		return false;
	}
}
