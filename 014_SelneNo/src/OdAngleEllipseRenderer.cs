/*
 * Draws an OdAngleEllipse into the rasterizer as a full ellipse, a pie sector, a chord or an open
 * arc, depending on its Kind. The bounding rectangle is moved by the transform's base point unless
 * the object uses absolute coordinates. Any other object type is ignored.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.FileFormats.OpenDocument.Enums;

internal sealed class OdAngleEllipseRenderer : OdStyledObjectRenderer
{
    /// <summary>
    /// Converts shape data.
    /// </summary>
    /// <param name="context">The rasterization context.</param>
    /// <param name="drawFrame">The frame.</param>
    protected override void RenderObjectContent(OdRasterizationContext context, OdObject drawFrame)
    {
        OdAngleEllipse odAngleEllipse = drawFrame as OdAngleEllipse;
        if (odAngleEllipse == null)
        {
            return;
        }
        RectangleF adjust = odAngleEllipse.Rectangle;

        if (!odAngleEllipse.AbsoluteCoordinates)
        {
            adjust.X += context.GetRasterizer().GetTransform().GetBasePoint().X;
            adjust.Y += context.GetRasterizer().GetTransform().GetBasePoint().Y;
        }

        switch (odAngleEllipse.Kind)
        {
            case OdObjectKind.None:
                context.GetRasterizer().AddEllipse(adjust);
                break;
            case OdObjectKind.Section:
                // The start angle is flipped to 360 - start, and the sweep runs from there to the
                // end angle. Start 30 and end 90 give start 330 and sweep -240.
                context.GetRasterizer().AddPieSector(adjust, 360 - odAngleEllipse.StartAngle, odAngleEllipse.EndAngle - (360 - odAngleEllipse.StartAngle));
                break;
            // Example: start 300 and end 100 sum to 400, so the sweep is -400 + 360 = -40.
            case OdObjectKind.Cut:
                // The stored start is already 360 - start, so the chord turns by -(end - start),
                // kept within one full turn.
                DrawChord(context, adjust, odAngleEllipse.StartAngle, -odAngleEllipse.EndAngle - odAngleEllipse.StartAngle
                    + (odAngleEllipse.EndAngle + odAngleEllipse.StartAngle > 360 ? 360 : 0));
                break;
            case OdObjectKind.Arc:
                context.GetRasterizer().AddArc(adjust, odAngleEllipse.StartAngle, -odAngleEllipse.EndAngle);
                break;
        }
    }

    private static void DrawChord(OdRasterizationContext context, RectangleF rectangle, float startAngle, float swipeAngle)
    {
        // The other kinds only add shapes, but the chord builds, closes and draws its own figure
        // straight away.
        context.GetRasterizer().StartFigure();

        context.GetRasterizer().AddArc(rectangle, startAngle, swipeAngle);

        context.GetRasterizer().CloseFigure();
        context.GetRasterizer().EndFigure();
        context.GetRasterizer().DrawFigure();
    }
}
