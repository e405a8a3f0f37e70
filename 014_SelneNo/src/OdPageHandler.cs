/*
 * When the visited object is a page, gives the context's rasterizer a new Transform2D through
 * cztk().upp.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdPageHandler : OdObjectVisitor
{
    protected override void WriteContent(OdRasterizationContext context, OdObject a)
    {
        if (a is OdPage)
        {
            context.GetRasterizer().cztk().upp(new Transform2D());
        }
    }
}
