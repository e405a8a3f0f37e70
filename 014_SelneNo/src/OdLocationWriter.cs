/// <summary>
/// For each visited object, sets the rasterizer's position to the location of the context bounds.
/// </summary>
internal sealed class OdLocationWriter : OdObjectVisitor
    {
        protected override void WriteContent(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject) => context.GetRasterizer().GetPositionState().SetLocation(context.GetBounds().Location);
    }
