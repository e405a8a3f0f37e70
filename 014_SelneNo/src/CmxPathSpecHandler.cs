/*
 * Draws a CMX path object. It builds closed and open subpaths from the owner's points, passing the
 * builder an offset for each end derived from the stroke's arrowheads. It sets the renderer's
 * bounds from the closed paths and draws closed paths before open ones. It then draws each
 * arrowhead and finally any nested procedure clipped to the closed shape. Every transform pushed
 * here is popped before the next step, so the renderer's transform stack ends where it began.
 */
using System;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxPathSpecHandler : CmxVisitor<CmxPathSpec>
{
    /// <summary>
    /// Renders the drawable object.
    /// </summary>
    /// <param name="renderer">The renderer.</param>
    public override void Visit(CmxRenderContext renderer)
    {
        var penAppendOffset = 0f;
        var brushAppendOffset = 0f;

        if (renderer.GetStroke() != null)
        {
            // The offset at each end is the arrowhead's ArrowOffset times twice the line width, so
            // a width of 0.5 with ArrowOffset 3 gives 3. Without a stroke or an arrowhead, the
            // offset stays 0.
            float strokeAppendOffset = renderer.GetStroke().LineWidth * 2;
            if (renderer.GetStroke().StartArrowhead != null)
            {
                penAppendOffset = renderer.GetStroke().StartArrowhead.ArrowOffset * strokeAppendOffset;
            }

            if (renderer.GetStroke().EndArrowhead != null)
            {
                brushAppendOffset = renderer.GetStroke().EndArrowhead.ArrowOffset * strokeAppendOffset;
            }
        }

        CmxPathBuilder path = new CmxPathBuilder(owner, penAppendOffset, brushAppendOffset);
        path.BuildPaths();

        if (path.GetClosedPaths() != null)
        {
            System.Drawing.RectangleF gdiBounds = new BoundsCalculator().MeasureBounds(path.GetClosedPaths());
            renderer.SetBounds(new SelneNo.RectangleF(gdiBounds.X, gdiBounds.Y, gdiBounds.Width, gdiBounds.Height));
            // Marked objects get a white fill set just before their closed paths are drawn.
            if (owner.GetMarked())
            {
                renderer.SetFill(new SolidFill(ArgbColor.WhiteNoAlpha));
            }

            renderer.DrawPaths(path.GetClosedPaths());
        }
        else
        {
            // With no closed paths, the bounds are set to empty.
            renderer.SetBounds(SelneNo.RectangleF.Empty);
        }

        if (path.GetOpenPaths() != null)
        {
            renderer.DrawPaths(path.GetOpenPaths());
        }

        // drawing arrowheads
        if (renderer.GetStroke() != null && owner.Points.Length >= 2)
        {
            // Uses the same factor as the offsets above. Each arrowhead's geometry is scaled by
            // it, rotated to the path direction and then moved to the end point, in that order
            // because every step is appended.
            float penWidth = renderer.GetStroke().LineWidth * 2;
            float scale = renderer.GetScale();
            // drawing start arrowhead
            if (renderer.GetStroke().StartArrowhead != null)
            {
                CmxPathPointSpec point = owner.Points[0];
                CmxPathPointSpec anotherPoint = owner.Points[1];
                // The angle runs from the second point toward the first, pointing outward from the
                // path; points (0,0) then (10,0) give atan2(0, -10) = π, or 180 degrees. Only the
                // start arrowhead negates the Y scale, mirroring it relative to the end arrowhead.
                double angle = Math.Atan2(point.Y - anotherPoint.Y, point.X - anotherPoint.X);
                var matrix = new TransformMatrix();
                matrix.Scale(penWidth, -penWidth, System.Drawing.Drawing2D.MatrixOrder.Append);
                matrix.Rotate((float)AngleConverter.RadiansToDegrees(angle), System.Drawing.Drawing2D.MatrixOrder.Append);
                matrix.Translate(point.X, point.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
                renderer.PushTransform(matrix);
                // The width passed down is scale divided by penWidth, which offsets the penWidth
                // factor in the pushed matrix.
                DrawArrowhead(renderer, renderer.GetStroke().StartArrowhead, scale / penWidth);
                renderer.PopTransform();
            }

            // drawing end arrowhead
            if (renderer.GetStroke().EndArrowhead != null)
            {
                int pointsLength = owner.Points.Length;
                CmxPathPointSpec point = owner.Points[pointsLength - 1];
                CmxPathPointSpec anotherPoint = owner.Points[pointsLength - 2];
                // Uses the same angle rule from the last two points, and here the arrowhead is not
                // mirrored.
                double angle = Math.Atan2(point.Y - anotherPoint.Y, point.X - anotherPoint.X);
                var matrix = new TransformMatrix();
                matrix.Scale(penWidth, penWidth, System.Drawing.Drawing2D.MatrixOrder.Append);
                matrix.Rotate((float)AngleConverter.RadiansToDegrees(angle), System.Drawing.Drawing2D.MatrixOrder.Append);
                matrix.Translate(point.X, point.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
                renderer.PushTransform(matrix);
                DrawArrowhead(renderer, renderer.GetStroke().EndArrowhead, scale / penWidth);
                renderer.PopTransform();
            }
        }

        if (owner.IsClosed && owner.Procedure != null)
        {
            // The procedure's contents are visited under a null transform pushed on the stack and
            // clipped to the closed paths, and the push is undone afterwards.
            renderer.PushTransform(null);
            renderer.SetClip(path.GetClosedPaths());
            this.VisitContainer(renderer, owner.Procedure);
            renderer.PopTransform();
        }
    }

    private static void DrawArrowhead(CmxRenderContext renderer, CmxArrowSpec arrowhead, float dim)
    {
        // Builds the arrowhead's own geometry with no end offsets. Closed parts are filled and
        // open parts are stroked, both in the current stroke's converted color, with the style
        // reset before each; dim is the stroke width for the open parts.
        CmxPathBuilder arrowheadPath = new CmxPathBuilder(arrowhead, 0, 0);
        arrowheadPath.BuildPaths();
        if (arrowheadPath.GetClosedPaths() != null)
        {
            renderer.ResetStyle();
            renderer.SetFill(new SolidFill(renderer.GetColorConverter().Convert(renderer.GetStroke().Color)));
            renderer.DrawPaths(arrowheadPath.GetClosedPaths());
        }

        if (arrowheadPath.GetOpenPaths() != null)
        {
            renderer.ResetStyle();
            renderer.SetStroke(new StrokeStyle(renderer.GetColorConverter().Convert(renderer.GetStroke().Color), dim));
            renderer.DrawPaths(arrowheadPath.GetOpenPaths());
        }
    }
}
