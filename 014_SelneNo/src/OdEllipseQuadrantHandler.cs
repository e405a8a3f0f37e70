using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

/// <summary>
/// Draws OpenDocument elliptical quadrants.
/// </summary>
internal sealed class OdEllipseQuadrantHandler : OdObjectVisitor
{
    /// <summary>
    /// Draws the quadrant of <paramref name="odObject"/> through the rasterizer of <paramref name="context"/>.
    /// </summary>
    /// <param name="context">The rasterization context.</param>
    /// <param name="odObject">The OpenDocument object.</param>
    protected override void VisitObject(VectorRasterizationContext context, OdObject odObject)
    {
        var operation = odObject as OdEllipticalQundrant;
        // Objects of any other type are ignored.
        if (operation == null)
        {
            return;
        }

        // AxisX picks which single rasterizer call draws the quadrant.
        if (operation.AxisX)
        {
            context.GetRasterizer().EllipticalQuadrantX(operation.Point);
            return;
        }

        context.GetRasterizer().EllipticalQuadrantY(operation.Point);
    }
}
