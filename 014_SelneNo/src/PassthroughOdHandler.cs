/*
 * Handles an object by marking the rasterization context not closed, and nothing else.
 */
using SelneNo.FileFormats.OpenDocument;

internal sealed class PassthroughOdHandler : OdObjectVisitor
{
    protected override void WriteContent(OdRasterizationContext context, OdObject obj)
    {
        context.SetClosed(false);
    }
}
