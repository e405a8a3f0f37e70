/*
 * A renderer whose content step is empty, so handled objects contribute no content.
 */
using OdObject = SelneNo.FileFormats.OpenDocument.OdObject;

internal sealed class EmptyOdObjectHandler : StyledObjectRenderer
{
    protected override void ApplyObjectContent(VectorRasterizationContext context, OdObject o)
    {
    }
}
