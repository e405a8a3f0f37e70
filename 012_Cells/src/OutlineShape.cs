/*
 * Builds a GraphicsPath for an arrow-like outline inside a rectangle: a triangular head spanning
 * the full width and a narrower rectangular shaft. CreatePath first turns the shape's adjustment
 * values into a shaft width and a length along the height. It then returns either one of two
 * degenerate figures or a seven-point outline whose orientation comes from Shape.Direction.
 * Adjustment values are read as fractions of 21600. Fixed default fractions are used when the
 * adjustment count is neither one nor two.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class OutlineShape : ShapeBase2
{
    internal override GraphicsPath CreatePath(RectangleF rect)
    {
        // Both lengths start at 1, but every branch of the switch below overwrites them.
        Single widthLength = 1;
        Single heightLength = 1;
        // Seven slots hold the full outline; the degenerate figures use only the first three or
        // four. Entries that are never assigned stay at (0,0).
        var starPoints = new PointF[7];
        GraphicsPath graphicsPath = new GraphicsPath();
        // The number of adjustments decides which of them supply the shaft width and which the
        // height length.
        int formulaCount = Shape.Geometry.Adjustments.Count;
        switch (formulaCount)
        {
            // With two adjustments, the second sets the shaft width by removing twice its fraction
            // from the width, and the first gives the height length directly. Example: on a 100×80
            // rect with Adjustments[0] = 10800 and Adjustments[1] = 5400, widthLength = 100 -
            // 2·0.25·100 = 50 and heightLength = 0.5·80 = 40.
            case 2:
                widthLength =
                    rect.Width -
                    2 * (Convert.ToSingle(((ShapeAdjustment)(Shape.Geometry.Adjustments[1])).AreaOfFormula()) / 21600f) * rect.Width;
                heightLength =
                    Convert.ToSingle(((ShapeAdjustment)(Shape.Geometry.Adjustments[0])).AreaOfFormula()) / 21600f * rect.Height;
                break;
            case 1:
                // With one adjustment, its ID decides whether it controls the width or the height;
                // the other dimension takes its default fraction.
                if (((ShapeAdjustment)(Shape.Geometry.Adjustments[0])).GetID() !=
                    327)
                {
                    widthLength =
                        rect.Width -
                        2 * (Convert.ToSingle(((ShapeAdjustment)(Shape.Geometry.Adjustments[0])).AreaOfFormula()) / 21600f) * rect.Width;
                    heightLength = rect.Height * 0.74819446f;
                }
                else
                {
                    // Here the adjustment is measured from the far end, so a value of 5400 on a
                    // height of 80 leaves 80 - 20 = 60.
                    heightLength =
                        rect.Height -
                        Convert.ToSingle(((ShapeAdjustment)(Shape.Geometry.Adjustments[0])).AreaOfFormula()) / 21600f * rect.Height;
                    widthLength = rect.Width - 2 * (rect.Width * 0.24842593f);
                }
                break;
            // The defaults give a shaft about 50.3% of the width and a height length about 74.8%
            // of the height.
            default:
                heightLength = rect.Height * 0.74819446f;
                widthLength = rect.Width - 2 * (rect.Width * 0.24842593f);
                break;
        }
        // A width fraction of 0.5 or more drives widthLength to zero or below, e.g. 10800 gives W
        // - 2·0.5·W = 0. If the height length also equals the full height (an exact float
        // comparison), the result is an open figure: the top edge plus a line down the middle,
        // with no closing segment.
        if (widthLength <= 0 && heightLength == rect.Height)
        {
            starPoints[0] = new PointF(rect.X, rect.Y);
            starPoints[1] = new PointF(rect.X + rect.Width / 2, rect.Y);
            starPoints[2] = new PointF(rect.Width + rect.X, rect.Y);
            starPoints[3] = new PointF(rect.Width / 2 + rect.X, rect.Height + rect.Y);
            graphicsPath.AddLine(starPoints[0], starPoints[1]);
            graphicsPath.AddLine(starPoints[1], starPoints[2]);
            graphicsPath.AddLine(starPoints[1], starPoints[3]);
            return graphicsPath;
        }
        // When both lengths collapse, the method returns a triangle with its apex at the top
        // middle and its base along the bottom edge; the third line closes it explicitly.
        if (widthLength <= 0 && heightLength <= 0)
        {
            starPoints[0] = new PointF(rect.Width / 2 + rect.X, rect.Y);
            starPoints[1] = new PointF(rect.Width + rect.X, rect.Height + rect.Y);
            starPoints[2] = new PointF(rect.X, rect.Height + rect.Y);
            graphicsPath.AddLine(starPoints[0], starPoints[1]);
            graphicsPath.AddLine(starPoints[1], starPoints[2]);
            graphicsPath.AddLine(starPoints[2], starPoints[0]);
            return graphicsPath;
        }
        // formulaCount is reused to hold the direction code. Values 1 and 4 put the shaft at the
        // top and the point at the bottom; 2 and 3 do the reverse. Any other value leaves all
        // seven points at (0,0).
        formulaCount = Shape.Direction;

        switch (formulaCount)
        {
            case 2:
                // The points run from the left head corner to the tip at the top middle and on to
                // the right head corner. From there they go down the right side of the shaft,
                // across the bottom and back up. The head's base sits heightLength above the
                // bottom edge.
                starPoints[0] = new PointF(rect.X, rect.Height - heightLength + rect.Y);
                starPoints[1] = new PointF(rect.Width / 2 + rect.X, rect.Y);
                starPoints[2] = new PointF(rect.Width + rect.X, rect.Height - heightLength + rect.Y);
                starPoints[3] = new PointF((rect.Width - widthLength) / 2 + widthLength + rect.X,
                    rect.Height - heightLength + rect.Y);
                starPoints[4] = new PointF((rect.Width - widthLength) / 2 + widthLength + rect.X,
                    rect.Height + rect.Y);
                starPoints[5] = new PointF((rect.Width - widthLength) / 2 + rect.X, rect.Height + rect.Y);
                starPoints[6] = new PointF((rect.Width - widthLength) / 2 + rect.X,
                    rect.Height - heightLength + rect.Y);
                break;
            case 1:
                // The shaft runs from the top down to heightLength, centred horizontally. At that
                // depth the outline widens to the full width and then narrows to the bottom
                // middle.
                starPoints[0] = new PointF((rect.Width - widthLength) / 2 + rect.X, rect.Y);
                starPoints[1] = new PointF((rect.Width - widthLength) / 2 + widthLength + rect.X, rect.Y);
                starPoints[2] = new PointF((rect.Width - widthLength) / 2 + widthLength + rect.X,
                    heightLength + rect.Y);
                starPoints[3] = new PointF(rect.Width + rect.X, heightLength + rect.Y);
                starPoints[4] = new PointF(rect.Width / 2 + rect.X, rect.Height + rect.Y);
                starPoints[5] = new PointF(rect.X, heightLength + rect.Y);
                starPoints[6] = new PointF((rect.Width - widthLength) / 2 + rect.X, heightLength + rect.Y);
                break;
            case 4:
                starPoints[0] = new PointF((rect.Width - widthLength) / 2 + rect.X, rect.Y);
                starPoints[1] = new PointF((rect.Width - widthLength) / 2 + widthLength + rect.X, rect.Y);
                starPoints[2] = new PointF((rect.Width - widthLength) / 2 + widthLength + rect.X,
                    heightLength + rect.Y);
                starPoints[3] = new PointF(rect.Width + rect.X, heightLength + rect.Y);
                starPoints[4] = new PointF(rect.Width / 2 + rect.X, rect.Height + rect.Y);
                starPoints[5] = new PointF(rect.X, heightLength + rect.Y);
                starPoints[6] = new PointF((rect.Width - widthLength) / 2 + rect.X, heightLength + rect.Y);
                break;
            case 3:
                starPoints[0] = new PointF(rect.X, rect.Height - heightLength + rect.Y);
                starPoints[1] = new PointF(rect.Width / 2 + rect.X, rect.Y);
                starPoints[2] = new PointF(rect.Width + rect.X, rect.Height - heightLength + rect.Y);
                starPoints[3] = new PointF((rect.Width - widthLength) / 2 + widthLength + rect.X,
                    rect.Height - heightLength + rect.Y);
                starPoints[4] = new PointF((rect.Width - widthLength) / 2 + widthLength + rect.X,
                    rect.Height + rect.Y);
                starPoints[5] = new PointF((rect.Width - widthLength) / 2 + rect.X, rect.Height + rect.Y);
                starPoints[6] = new PointF((rect.Width - widthLength) / 2 + rect.X,
                    rect.Height - heightLength + rect.Y);
                break;
        }

        // The seven segments join the points in order and wrap from the last point back to the
        // first; CloseFigure then marks the figure closed.
        graphicsPath.AddLine(starPoints[0], starPoints[1]);
        graphicsPath.AddLine(starPoints[1], starPoints[2]);
        graphicsPath.AddLine(starPoints[2], starPoints[3]);
        graphicsPath.AddLine(starPoints[3], starPoints[4]);
        graphicsPath.AddLine(starPoints[4], starPoints[5]);
        graphicsPath.AddLine(starPoints[5], starPoints[6]);
        graphicsPath.AddLine(starPoints[6], starPoints[0]);
        graphicsPath.CloseFigure();
        return graphicsPath;
    }
}
