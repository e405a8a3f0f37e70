/*
 * Renders an OpenDocument frame by passing its rectangle to the rasterizer's cztx call. Objects
 * that are not an OdStyledObject are skipped and nothing is drawn.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdFrameHandler : OdStyledObjectRenderer
{
    public OdFrameHandler() : base()
		{
		}

    protected override void RenderObjectContent(OdRasterizationContext context, OdObject odObject)
		{
			OdStyledObject odStyledObject = odObject as OdStyledObject;
			if (odStyledObject == null)
			{
				return;
			}
			context.GetRasterizer().cztx(odStyledObject.Rectangle);
		}
    }
