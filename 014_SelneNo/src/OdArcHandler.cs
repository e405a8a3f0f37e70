/*
 * Draws OpenDocument arcs through the rasterizer and returns without drawing for any other object.
 * Rounded Point1 gives the bounding rectangle's location, and rounded Point2 gives its right and
 * bottom edges. ClockWise sets the direction on the graphics state, and then the arc is drawn
 * between Point3 and Point4.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdArcHandler : OdObjectVisitor
{
    protected override void VisitObject(
      VectorRasterizationContext context,
      OdObject obj)
    {
        OdArc arc;
        while (true)
        {
            var candidate = obj as OdArc;
            arc = candidate;
            if (arc == null)
            {
                return;
            }

            break;
        }

        Rectangle bounds = default(Rectangle);
        bounds.Location = Point.Round(arc.Point1);
        PointF corner = arc.Point2;
        bounds.Right = (int)Math.Round(corner.X);
        corner = arc.Point2;
        bounds.Bottom = (int)Math.Round(corner.Y);
        Rectangle arcBounds = bounds;
        GraphicsState state = context.GetRasterizer().GetGraphicsState();
        ArcDirectionMode direction;
        if (!arc.ClockWise)
        {
            direction = ArcDirectionMode.CounterClockwise;
        }
        else
        {
            direction = ArcDirectionMode.Clockwise;
        }

        state.SetLayer(direction);
        context.GetRasterizer().DrawArc(arcBounds, arc.Point3, arc.Point4);
        // Afterwards the current point is moved to Point4, the same end point that was passed to
        // DrawArc.
        context.GetRasterizer().MoveTo(arc.Point4);
    }
}
