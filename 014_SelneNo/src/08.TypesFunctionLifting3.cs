/// <summary>
/// Overrides object content application with an empty body, so it does nothing.
/// </summary>
internal sealed class OdObjectProcessor : StyledObjectRenderer
{
    protected override void ApplyObjectContent(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject)
    {
    }
}
