/*
 * Prepares the rasterizer for a bounding-box object: it turns the outline off, sets translation
 * and extent in pixels from the box, and pushes a transform. For document versions above 600 it
 * also saves the page transform and sets one built for the object. EndObject pops the transform
 * and, for the same versions, restores the saved page transform.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrBboxHandler : CdrTreeRenderer
{
	private Transform2D savedTransform;

	public CdrBboxHandler(){}

	internal override void BeginObject(CdrRasterizer rasterizer, CdrObject cdrObject)
	{
		rasterizer.SetHasOutline(false);
		CdrBbox cdrBbox = cdrObject as CdrBbox;
		if (cdrBbox == null)
		{
			return;
		}
		rasterizer.SetTranslateX(CdrConversion.ToPixels(cdrBbox.X0));
		// Y values are negated, which flips the vertical axis between document units and pixels.
		rasterizer.SetTranslateY(-CdrConversion.ToPixels(cdrBbox.Y0));
		rasterizer.SetExtentX(CdrConversion.ToPixels(cdrBbox.Width));
		rasterizer.SetExtentY(-CdrConversion.ToPixels(cdrBbox.Height));
		rasterizer.GetOptions().PushTransform(null);
		if (rasterizer.GetDocument().Version > 600)
		{
			savedTransform = rasterizer.GetOptions().GetPageTransform();
			rasterizer.GetOptions().SetPageTransform(CdrPathBuilder.GetObjectTransform(cdrBbox, rasterizer));
		}
	}

	internal override void EndObject(CdrRasterizer rasterizer, CdrObject cdrObject)
	{
		rasterizer.GetOptions().PopTransform();
		if (rasterizer.GetDocument().Version > 600)
		{
			rasterizer.GetOptions().SetPageTransform(savedTransform);
		}
	}
}
