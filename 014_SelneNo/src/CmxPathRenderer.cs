/*
 * Draws a CMX path with arrowheads. Paint turns each arrowhead's ArrowOffset into a length,
 * ArrowOffset × twice the outline width, and hands both lengths to CmxPathBuilder. It then draws
 * the closed path, with style bounds taken from it, and the open path. Next it places each
 * arrowhead at its end of the line with a scale, rotate and translate transform. Last it draws the
 * segments when the curve is closed. Draw fills an arrow's closed path and strokes its open path,
 * both in the outline color.
 */
using System;
using System.Drawing.Drawing2D;

using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

sealed class CmxPathRenderer : CmxVisitor<CmxPathSpec>
{
    public CmxPathRenderer(CmxPathSpec _self)
        : base(_self)
    {
    }

    public override void Paint(VectorRenderer renderer)
    {
        // Calculate new object bounds offset with arrowheads where the first
        // corresponds to the startarrow and second corresponds to endarrow.
        float startOffset = 0;
        float endOffset = 0;
        if (renderer.GetOutline() != null)
        {
            // Example: line width 0.5 gives 1; an ArrowOffset of 3 then sets the offset to 3.
            float fScaledLineWidth = renderer.GetOutline().LineWidth * 2;
            if (renderer.GetOutline().StartArrowhead != null)
                startOffset = renderer.GetOutline().StartArrowhead.ArrowOffset * fScaledLineWidth;

            if (renderer.GetOutline().EndArrowhead != null)
                endOffset = renderer.GetOutline().EndArrowhead.ArrowOffset * fScaledLineWidth;
        }
        CmxPathBuilder paths = new CmxPathBuilder(source, startOffset, endOffset);
        paths.BuildPaths();

        if (paths.GetClosedPath() != null)
        {
            var objectBounds = new BoundsCalculator().GetBounds(paths.GetClosedPath());
            renderer.PrepareStyle(new SelneNo.RectangleF(objectBounds.X, objectBounds.Y, objectBounds.Width, objectBounds.Height));
            if (source.IsOutlineOnly())
                renderer.SetBrush(new SolidBrushHolder(ArgbColor.Color00FFFFFF));
            renderer.DrawPath(paths.GetClosedPath());
        }
        else
        {
            // With no closed path the style is still prepared, with empty bounds, so the open path
            // and arrows that follow have a style to draw with.
            renderer.PrepareStyle(SelneNo.RectangleF.Empty);
        }

        if (paths.GetOpenPath() != null)
        {
            renderer.DrawPath(paths.GetOpenPath());
        }

        // Two points are needed to get a direction for the arrows.
        if (renderer.GetOutline() != null && source.Points.Length >= 2)
        {
            float fScaledLineWidth = renderer.GetOutline().LineWidth * 2;
            var lineWidth = renderer.GetLineWidth();

            if (renderer.GetOutline().StartArrowhead != null)
            {
                // In common case this point does not lay exactly on the line so
                // creates additional turbulence at the end of the line because we
                // rotate this arrow at this point. To prevent it we take first point
                // of the line and second one.

                var firstPoint = source.Points[0];
                var secondPoint = source.Points[1];
                // The angle points from the second point toward the first, so the start arrow
                // faces outward from the line's start.
                var radianAngle = Math.Atan2(firstPoint.Y - secondPoint.Y, firstPoint.X - secondPoint.X);
                var m = new Transform2D();
                // With Append the scale applies first, then the rotation, then the move to the end
                // point. The negative Y factor mirrors the start arrow across its axis.
                m.Scale(fScaledLineWidth, -fScaledLineWidth, MatrixOrder.Append);
                m.Rotate((float)AngleConverter.ToDegrees(radianAngle), MatrixOrder.Append);
                m.Translate(firstPoint.X, firstPoint.Y, MatrixOrder.Append);
                renderer.PushCanvas(m);

                // The arrow is drawn in units scaled by fScaledLineWidth, so the pen width is
                // divided by it. For a line width of 1 and a scale of 2 this gives 0.5, which the
                // canvas scales back to 1.
                Draw(renderer, renderer.GetOutline().StartArrowhead, lineWidth / fScaledLineWidth);

                renderer.ApplyStyles();
            }

            if (renderer.GetOutline().EndArrowhead != null)
            {
                // The end arrow's direction runs from the second-to-last point to the last point,
                // and the arrow is placed at the last point.
                var last = source.Points.Length;
                var secondPoint = source.Points[last - 1];
                var firstPoint = source.Points[last - 2];
                var angle = Math.Atan2(secondPoint.Y - firstPoint.Y, secondPoint.X - firstPoint.X);
                var m = new Transform2D();
                m.Scale(fScaledLineWidth, fScaledLineWidth, MatrixOrder.Append);
                m.Rotate((float)AngleConverter.ToDegrees(angle), MatrixOrder.Append);
                m.Translate(secondPoint.X, secondPoint.Y, MatrixOrder.Append);
                renderer.PushCanvas(m);

                Draw(renderer, renderer.GetOutline().EndArrowhead, lineWidth / fScaledLineWidth);
                renderer.ApplyStyles();
            }
        }

        if (source.CurveClosed && source.Segments != null)
        {
            // Segments are drawn on a canvas with no transform, over the closed path appended
            // here.
            renderer.PushCanvas(null);
            renderer.AppendPath(paths.GetClosedPath());

            VisitElements(renderer, source.Segments);
            renderer.ApplyStyles();
        }
    }

    private static void Draw(
        VectorRenderer graphics,
        CmxArrowSpec arrow,
        float widthFactor)
    {
        // Arrow shapes are built with zero offsets because nothing is shortened for them.
        var arrowheadPath = new CmxPathBuilder(arrow, 0, 0);
        arrowheadPath.BuildPaths();
        if (arrowheadPath.GetClosedPath() != null)
        {
            graphics.ResetStyle();
            graphics.SetBrush(new SolidBrushHolder(graphics.GetColorCache().GetColor(graphics.GetOutline().Color)));
            graphics.DrawPath(arrowheadPath.GetClosedPath());
        }
        if (arrowheadPath.GetOpenPath() != null)
        {
            graphics.ResetStyle();
            graphics.SetPen(new PenStyle2(graphics.GetColorCache().GetColor(graphics.GetOutline().Color), widthFactor));
            graphics.DrawPath(arrowheadPath.GetOpenPath());
        }
    }
}
