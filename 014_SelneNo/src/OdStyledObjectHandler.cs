/*
 * Rasterizes OpenDocument styled objects by passing each one's Rectangle to the context
 * rasterizer's bpmu. Objects of any other kind are skipped.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdStyledObjectHandler : OdStyledObjectPainter
{
	protected override void __n7c84c1449d2fc3be94efab4f(VectorRasterizationContext loadContext, SelneNo.FileFormats.OpenDocument.OdObject odObject)
	{
		if (!(odObject is OdStyledObject odStyledObject))
		{
			return;
		}
		loadContext.GetRasterizer().bpmu(odStyledObject.Rectangle);
	}
}
