/*
 * Builds the outline of a zig-zag, eleven-vertex polygon for a grid shape, scaled to a given size
 * and drawn in one of four mirrored orientations. CreatePath fills a fixed point array with
 * fractions of the bounds width and height, offsets each point by the shape's StartX and StartY,
 * and returns the points as a single polygon figure in a new GraphicsPath. ShapeDefaults is
 * separate and only exposes two identifiers read from ResourceKeys.
 */
using Aspose.Cells.GridDesktop;
using System.Drawing;

namespace Aspose.Cells.GridDesktop
{
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Holds only static identifiers, and being abstract it is never instantiated itself.
    /// </summary>
    internal abstract class ShapeDefaults
    {
        public static readonly ObjectIdentifier PrimaryValue = ResourceKeys.ResourceKey089;

        public static readonly ObjectIdentifier SecondaryValue = ResourceKeys.ResourceKey090;
    }

    internal sealed class BoltShape : ShapeBase2
    {
        /// <summary>
        /// Creates a new path on every call, so the caller owns the returned GraphicsPath, which is
        /// disposable.
        /// </summary>
        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            PointF[] points;
            float left, top, width, height;
            var path = new GraphicsPath();
            // The origin comes from StartX and StartY rather than from bounds.X and bounds.Y; only
            // the width and height are taken from bounds.
            left = StartX;
            top = StartY;
            width = bounds.Width;
            height = bounds.Height;
            // Eleven vertices in every orientation; each numbered case below assigns all eleven
            // entries.
            PointF[] buffer = new PointF[11];
            points = buffer;
            // Cases 2 to 4 are mirror images of case 1. Case 4 flips case 1 left to right (x
            // becomes 1 - x), case 2 flips it top to bottom (y becomes 1 - y, with the points in
            // reverse order), and case 3 flips case 2 left to right.
            switch (Shape.Orientation)
            {
                case 1:
                    // Each vertex is left + fx * width and top + fy * height. For example, with
                    // StartX 10, StartY 20 and bounds of 100 by 50, points[3] below is (10 + 51,
                    // 20 + 16) = (61, 36).
                    points[0] = new PointF(left, top + 0.18f * height);
                    points[1] = new PointF(left + 0.4f * width, top);
                    points[2] = new PointF(left + 0.6f * width, top + 0.28f * height);
                    points[3] = new PointF(left + 0.51f * width, top + 0.32f * height);
                    points[4] = new PointF(left + 0.77f * width, top + 0.56f * height);
                    points[5] = new PointF(left + 0.7f * width, top + 0.6f * height);
                    points[6] = new PointF(left + width, top + height);
                    points[7] = new PointF(left + 0.47f * width, top + 0.7f * height);
                    points[8] = new PointF(left + 0.59f * width, top + 0.65f * height);
                    points[9] = new PointF(left + 0.24f * width, top + 0.46f * height);
                    points[10] = new PointF(left + 0.35f * width, top + 0.4f * height);
                    break;
                case 2:
                    points[0] = new PointF(left + width, top);
                    points[1] = new PointF(left + 0.7f * width, top + 0.4f * height);
                    points[2] = new PointF(left + 0.77f * width, top + 0.44f * height);
                    points[3] = new PointF(left + 0.51f * width, top + 0.68f * height);
                    points[4] = new PointF(left + 0.6f * width, top + 0.72f * height);
                    points[5] = new PointF(left + 0.4f * width, top + height);
                    points[6] = new PointF(left, top + 0.82f * height);
                    points[7] = new PointF(left + 0.35f * width, top + 0.6f * height);
                    points[8] = new PointF(left + 0.24f * width, top + 0.54f * height);
                    points[9] = new PointF(left + 0.59f * width, top + 0.35f * height);
                    points[10] = new PointF(left + 0.47f * width, top + 0.3f * height);
                    break;
                case 3:
                    points[0] = new PointF(left, top);
                    points[1] = new PointF(left + 0.3f * width, top + 0.4f * height);
                    points[2] = new PointF(left + 0.23f * width, top + 0.44f * height);
                    points[3] = new PointF(left + 0.49f * width, top + 0.68f * height);
                    points[4] = new PointF(left + 0.4f * width, top + 0.72f * height);
                    points[5] = new PointF(left + 0.6f * width, top + height);
                    points[6] = new PointF(left + width, top + 0.82f * height);
                    points[7] = new PointF(left + 0.65f * width, top + 0.6f * height);
                    points[8] = new PointF(left + 0.76f * width, top + 0.54f * height);
                    points[9] = new PointF(left + 0.41f * width, top + 0.35f * height);
                    points[10] = new PointF(left + 0.53f * width, top + 0.3f * height);
                    break;
                case 4:
                    points[0] = new PointF(left + width, top + 0.18f * height);
                    points[1] = new PointF(left + 0.6f * width, top);
                    points[2] = new PointF(left + 0.4f * width, top + 0.28f * height);
                    points[3] = new PointF(left + 0.49f * width, top + 0.32f * height);
                    points[4] = new PointF(left + 0.23f * width, top + 0.56f * height);
                    points[5] = new PointF(left + 0.3f * width, top + 0.6f * height);
                    points[6] = new PointF(left, top + height);
                    points[7] = new PointF(left + 0.53f * width, top + 0.7f * height);
                    points[8] = new PointF(left + 0.41f * width, top + 0.65f * height);
                    points[9] = new PointF(left + 0.76f * width, top + 0.46f * height);
                    points[10] = new PointF(left + 0.65f * width, top + 0.4f * height);
                    break;
                // Any other orientation value leaves all eleven entries at the default PointF
                // value.
                default:
                    break;
            }
            // The polygon joins points[10] back to points[0], so the last edge of the outline
            // needs no extra vertex.
            path.AddPolygon(points);
            path.CloseFigure();
            return path;
        }
    }
}
