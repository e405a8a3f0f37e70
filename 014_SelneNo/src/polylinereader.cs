/*
 * Renders an OdPolyLine by passing its points to the rasterizer's czuf; objects of any other type
 * are skipped without output.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class PolyLineReader : OdStyledObjectRenderer
{
	public PolyLineReader()
	{
	}

	protected override void RenderObjectContent(OdRasterizationContext context, OdObject obj)
	{
		OdPolyLine polyLine = obj as OdPolyLine;
		if (polyLine == null)
		{
			return;
		}
		context.GetRasterizer().czuf(polyLine.Points);
	}
}
