/*
 * StyledObjectHandler whose ProcessObject ignores both the context and the object.
 */
using SelneNo.FileFormats.OpenDocument;

internal sealed class OdContainerHandler : StyledObjectHandler
{
    protected override void ProcessObject(OdRasterizationContext context, OdObject odObject)
    {
    }
}
