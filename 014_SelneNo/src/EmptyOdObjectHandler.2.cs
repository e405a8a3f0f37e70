/*
 * OpenDocument object visitor whose WriteContent writes nothing for any object it receives.
 */
using SelneNo.FileFormats.OpenDocument;

internal sealed class EmptyOdObjectHandler : OdObjectVisitor
{
    public EmptyOdObjectHandler()
    {
    }

    protected override void WriteContent(OdRasterizationContext context, OdObject obj)
    {
    }
}
