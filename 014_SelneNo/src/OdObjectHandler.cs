/*
 * Marks the context closed, then calls czts on its rasterizer, in that order.
 */
using SelneNo.FileFormats.OpenDocument;

internal sealed class OdObjectHandler : OdObjectVisitor
{
	public OdObjectHandler()
	{
	}

	protected override void WriteContent(OdRasterizationContext a, OdObject b)
	{
		a.SetClosed(true);
		a.GetRasterizer().czts();
	}
}
