/*
 * Handles move-to path commands during vector rasterization. It ignores other objects, resolves
 * relative coordinates against the path's current point, records the result and passes it to the
 * rasterizer's MoveTo.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class MoveToCommandHandler : OdObjectVisitor
{
    protected override void VisitObject(VectorRasterizationContext context, OdObject odObject)
    {
        OdMoveTo moveTo = odObject as OdMoveTo;
        if (moveTo == null)
        {
            return;
        }

        PointF point = moveTo.Coordinates;
        // Relative coordinates are offsets from the current point, so current (10, 5) with offset
        // (2, 3) gives (12, 8).
        if (!moveTo.AbsoluteCoordinates)
        {
            point.X = point.X + context.GetRasterizer().GetPathState().GetCurrentPoint().X;
            point.Y = point.Y + context.GetRasterizer().GetPathState().GetCurrentPoint().Y;
        }

        context.GetRasterizer().GetPathState().SetCurrentPoint(point);
        context.GetRasterizer().MoveTo(point);
    }
}
