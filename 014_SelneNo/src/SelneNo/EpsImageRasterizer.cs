/*
 * Rasterizes EPS images. Default options take the image's page size. Rasterizing parses the
 * image's PostScript source into a fresh render state, has the image draw onto that state's canvas
 * and returns the state's page. A non-empty shape group from the image is then attached to the
 * page as a child.
 */
using Aspose.Drawing;
using SelneNo.FileFormats.Eps;
using SelneNo.FileFormats.Eps.Cmap;
using SelneNo.FileFormats.Eps.Decoders;
using SelneNo.FileFormats.Eps.PostScript;
using SelneNo.FileFormats.Eps.PostScript.Core;
using SelneNo.FileFormats.Eps.PostScript.Fonts;
using SelneNo.FileFormats.Eps.Updated;
using SelneNo.ImageOptions;

namespace SelneNo;

internal sealed class EpsImageRasterizer : VectorRasterizerBase2<EpsImage, EpsRasterizationOptions>
{
	[System.Runtime.CompilerServices.SpecialName]
	protected override EpsRasterizationOptions CreateDefaultOptions()
	{
		return new EpsRasterizationOptions
		{
			PageSize = GetPageSize()
		};
	}

	protected override PaperSettings Rasterize(EpsRasterizationOptions rasterizationOptions, Rectangle unscaledImageBounds)
	{
		PaperSettings result = RenderPage(image, rasterizationOptions);
		ShapeGroup2 shapeGroup = image.GetShapeGroup();
		if (shapeGroup.ChildCount() > 0)
		{
			result.AddChild(shapeGroup);
		}
		return result;
	}

	private static PaperSettings RenderPage(EpsImage image, VectorRasterizationOptions vectorRasterizationOptions)
	{
		EpsRenderState renderState = new EpsRenderState(new EpsRenderSettings(image, vectorRasterizationOptions), image);
		new PostScriptParser(renderState)
		{
			RecoveryMode = image.RecoveryMode
		}.LoadStream(image.GetSourceStream());
		image.DrawOnto(renderState.Canvas, image.Bounds);
		return renderState.Page;
	}
}
