/*
 * Draws a connector as a single line from a start point to an end point, pulling each end inward
 * along the line when that end's arrow kind is Open. The connector is handled as a vertical line
 * when rlo() is zero, as a horizontal line when rlp() is zero, and otherwise as a diagonal of the
 * rmv() rectangle. In each case rki picks which end is the start, and the start point is always
 * passed to Canvas3.lpn before the end point. Only the diagonal case writes the final endpoints
 * back into Shape.rkq and Shape.rkr.
 */
using System;
using System.Drawing;

internal sealed class ConnectorRenderer : ShapeBase2
{
    internal override void RenderBorders()
    {
        // When rlw().nzn() is true, nothing is drawn and no endpoints are stored.
        if (Shape.rlw().nzn())
        {
            return;
        }

        OutlinePen pen = CanvasPainter.CreateOutlinePen(Shape.rlw());
        double lineWidth = Shape.rlw().nzt();

        double startInset = 0d;
        // Each Open end is pulled in by 0.6 times the line width, so a width of 10 gives an inset
        // of 6; any other arrow kind leaves that end at the shape edge.
        if (Shape.rlw().nzu() == ArrowKind.Open)
        {
            startInset = lineWidth * 0.6f;
        }

        double endInset = 0d;
        if (Shape.rlw().nzx() == ArrowKind.Open)
        {
            endInset = lineWidth * 0.6f;
        }

        // The vertical line runs through the horizontal centre of rmv(), from its top edge down to
        // the bottom of rlu().
        if (Shape.rlo() == 0f)
        {
            RectangleF bounds = Shape.rmv();
            float centerX = bounds.X + bounds.Width / 2f;
            PointF top = new PointF(centerX, bounds.Y);
            PointF bottom = new PointF(centerX, Shape.rlu().Bottom);
            // With rki 1 or 4 the start is the top and the line is drawn downwards; every other
            // value starts at the bottom.
            if (Shape.rki == 1 || Shape.rki == 4)
            {
                top.Y += (float)startInset;
                bottom.Y -= (float)endInset;
                Canvas3.lpn(pen, top, bottom);
                return;
            }
            bottom.Y -= (float)startInset;
            top.Y += (float)endInset;
            Canvas3.lpn(pen, bottom, top);
            return;
        }

        // The horizontal line sits at rlr() plus half the rmv() height and spans from rlq() to
        // rlq() plus rlo(); rki 1 or 2 starts it on the left.
        if (Shape.rlp() == 0f)
        {
            RectangleF bounds = Shape.rmv();
            float centerY = Shape.rlr() + bounds.Height / 2f;
            PointF left = new PointF(Shape.rlq(), centerY);
            PointF right = new PointF(Shape.rlq() + Shape.rlo(), centerY);
            if (Shape.rki == 1 || Shape.rki == 2)
            {
                left.X += (float)startInset;
                right.X -= (float)endInset;
                Canvas3.lpn(pen, left, right);
                return;
            }
            right.X -= (float)startInset;
            left.X += (float)endInset;
            Canvas3.lpn(pen, right, left);
            return;
        }

        float width = Shape.rlo();
        float height = Shape.rlp();
        // Both rlo() and rlp() are non-zero here, so the length is positive. The insets are split
        // along the diagonal's direction: with width 3, height 4 and inset 6 the length is 5, so
        // startDx is 3.6 and startDy is 4.8.
        double length = Math.Sqrt(Math.Pow(width, 2d) + Math.Pow(height, 2d));
        double startDx = width * startInset / length;
        double startDy = height * startInset / length;
        double endDx = width * endInset / length;
        double endDy = height * endInset / length;

        RectangleF area = Shape.rmv();
        PointF topLeft = new PointF(area.X, area.Y);
        PointF bottomLeft = new PointF(area.X, area.Y + height);
        PointF bottomRight = new PointF(area.X + width, area.Y + height);
        PointF topRight = new PointF(area.X + width, area.Y);

        // rki picks the diagonal and its direction: 1 runs top-left to bottom-right, 2 bottom-left
        // to top-right, 3 bottom-right to top-left, and any other value top-right to bottom-left.
        if (Shape.rki == 1)
        {
            topLeft.X += (float)startDx;
            topLeft.Y += (float)startDy;
            bottomRight.X -= (float)endDx;
            bottomRight.Y -= (float)endDy;
            Canvas3.lpn(pen, topLeft, bottomRight);
            // The inset endpoints are stored as start in rkq and end in rkr.
            Shape.rkq = topLeft;
            Shape.rkr = bottomRight;
            return;
        }
        if (Shape.rki == 2)
        {
            bottomLeft.X += (float)startDx;
            bottomLeft.Y -= (float)startDy;
            topRight.X -= (float)endDx;
            topRight.Y += (float)endDy;
            Canvas3.lpn(pen, bottomLeft, topRight);
            Shape.rkq = bottomLeft;
            Shape.rkr = topRight;
            return;
        }
        if (Shape.rki == 3)
        {
            bottomRight.X -= (float)startDx;
            bottomRight.Y -= (float)startDy;
            topLeft.X += (float)endDx;
            topLeft.Y += (float)endDy;
            Canvas3.lpn(pen, bottomRight, topLeft);
            Shape.rkq = bottomRight;
            Shape.rkr = topLeft;
            return;
        }
        topRight.X -= (float)startDx;
        topRight.Y += (float)startDy;
        bottomLeft.X += (float)endDx;
        bottomLeft.Y -= (float)endDy;
        Canvas3.lpn(pen, topRight, bottomLeft);
        Shape.rkq = topRight;
        Shape.rkr = bottomLeft;
    }
}
