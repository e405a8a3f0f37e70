/*
 * Draws an angle-ellipse object on the rasterizer of a vector drawing context. When the ellipse is
 * not in absolute coordinates, its rectangle is first shifted by the point that the rasterizer
 * state returns. The object's Kind then picks the shape: a plain ellipse, a filled pie, a closed
 * chord drawn through DrawCut, or an open arc. Any other kind, and any object that is not an
 * OdAngleEllipse, draws nothing.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class AngleEllipseApplier : OdStyledObjectPainter
{
    protected override void __n7c84c1449d2fc3be94efab4f(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject obj)
    {
        OdAngleEllipse ellipse = obj as OdAngleEllipse;
        if (ellipse == null)
        {
            return;
        }

        // The rectangle is a struct copy, so shifting X and Y below changes only the local copy
        // and not the ellipse's stored rectangle.
        SelneNo.RectangleF rect = ellipse.Rectangle;
        if (!ellipse.AbsoluteCoordinates)
        {
            float x = rect.X;
            SelneNo.PointF location = context.GetRasterizer().GetState().argk();
            rect.X = x + location.X;
            float y = rect.Y;
            location = context.GetRasterizer().GetState().argk();
            rect.Y = y + location.Y;
        }

        switch (ellipse.Kind)
        {
            default:
                return;

            case OdObjectKind.None:
                context.GetRasterizer().AddEllipse(rect);
                return;

            case OdObjectKind.Section:
                // The pie starts at 360 - StartAngle and sweeps to EndAngle; for StartAngle 90 and
                // EndAngle 180 this starts at 270 with a sweep of 180 - 270 = -90.
                context.GetRasterizer().AddFilledPie(rect, 360f - ellipse.StartAngle, ellipse.EndAngle - (360f - ellipse.StartAngle));
                return;

            // Worked example of the cut sweep: StartAngle 300 and EndAngle 100 sum to 400, which
            // is over 360, so the sweep is -100 - 300 + 360 = -40.
            case OdObjectKind.Cut:
                // The stored start is already 360 - start, so the chord turns by -(end - start),
                // kept within one full turn.
                DrawCut(context, rect, ellipse.StartAngle,
                    -ellipse.EndAngle - ellipse.StartAngle + (ellipse.EndAngle + ellipse.StartAngle > 360f ? 360f : 0f));
                return;

            case OdObjectKind.Arc:
                // The arc is passed -EndAngle as its sweep, so it turns the opposite way from the
                // stored end value.
                context.GetRasterizer().AddArc(rect, ellipse.StartAngle, -ellipse.EndAngle);
                return;
        }
    }

    /// <summary>
    /// Builds the chord in a temporary path: it adds the arc, finishes the figure so the arc is
    /// closed, completes the path, and only then fills and strokes it.
    /// </summary>
    private static void DrawCut(VectorRasterizationContext context, SelneNo.RectangleF rect, float startAngle, float sweepAngle)
    {
        context.GetRasterizer().BeginTempPath();
        OdTextRenderer renderer = context.GetRasterizer();
        renderer.AddArc(rect, startAngle, sweepAngle);
        context.GetRasterizer().FinishTempFigure();
        context.GetRasterizer().CompleteTempPath();
        context.GetRasterizer().ApplyFillAndStroke();
    }
}
