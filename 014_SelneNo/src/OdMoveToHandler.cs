/*
 * Handles OpenDocument move-to path steps by moving the rasterizer's current point, converting
 * relative coordinates to absolute ones first.
 */
using SelneNo;

using SelneNo.FileFormats.OpenDocument;

using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

using SelneNo.FileFormats.OpenDocument.Enums;

internal sealed class OdMoveToHandler : OdObjectVisitor
{
    public OdMoveToHandler()
    {
    }

    protected override void WriteContent(OdRasterizationContext context, OdObject odObject)
    {
        OdMoveTo moveTo = odObject as OdMoveTo;
        // Other object types are ignored.
        if (moveTo == null)
            return;

        PointF point = moveTo.Coordinates;
        // Relative example: a current point of (10, 20) plus (5, -3) gives (15, 17).
        if (!moveTo.AbsoluteCoordinates)
        {
            point.X = point.X + context.GetRasterizer().GetState().GetCurrentPoint().X;
            point.Y = point.Y + context.GetRasterizer().GetState().GetCurrentPoint().Y;
        }

        // The stored current point is updated before the rasterizer moves, so later relative steps
        // start from this point.
        context.GetRasterizer().GetState().SetCurrentPoint(point);
        context.GetRasterizer().MoveTo(point);
    }
}
