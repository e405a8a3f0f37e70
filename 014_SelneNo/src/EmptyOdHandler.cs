/*
 * Handler whose ProcessObject override does nothing, so objects passed in produce no output.
 */
using SelneNo.FileFormats.OpenDocument;

internal sealed class EmptyOdHandler : StyledObjectHandler
{
    public EmptyOdHandler()
    {
    }

    protected override void ProcessObject(OdRasterizationContext context, OdObject odObject)
    {
    }
}
