using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

/// <summary>
/// Converts GDI+ paths and regions to shape elements.
/// </summary>
internal sealed class PathConverter2
{
    /// <summary>
    /// Converts a GDI+ Region to a shape covering the bounds of the region.
    /// </summary>
    /// <param name="region">The GDI+ Region to convert.</param>
    /// <param name="renderContext">The rendering context providing unit conversion.</param>
    /// <returns>A <see cref="ShapeElement4" />.</returns>
    internal static ShapeElement4 ConvertRegion(Region region, RecordingGraphics renderContext)
    {
        // A 1x1 bitmap supplies a Graphics object only so the region bounds can be measured in the
        // context's page unit; nothing is drawn on it.
        using (Bitmap temp = new Bitmap(1, 1))
        using (Graphics g = Graphics.FromImage(temp))
        {
            // The bounds are reported in this unit, so it must be set before GetBounds and must
            // match what ToDeviceLength expects.
            g.PageUnit = renderContext.lqe();

            RectangleF bounds = region.GetBounds(g);

            // Only the bounding rectangle survives, so a non-rectangular region becomes its
            // enclosing box.
            return ShapeElement4.CreateFromRectangle(new RectangleF(
                renderContext.ToDeviceLength(bounds.X),
                renderContext.ToDeviceLength(bounds.Y),
                renderContext.ToDeviceLength(bounds.Width),
                renderContext.ToDeviceLength(bounds.Height)));
        }
    }

    /// <summary>
    /// Converts a <see cref="GraphicsPath" /> to a <see cref="ShapeElement4" />, using pixel
    /// units with 1:1 scale.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>A <see cref="ShapeElement4" />.</returns>
    internal static ShapeElement4 ConvertPath(GraphicsPath path)
    {
        // The zero size and null arguments matter only as a unit converter; the context is never
        // drawn to here.
        ImageFileGraphics renderContext = new ImageFileGraphics(0, 0, ImageFormat.Png, null, null, null, null);
        // With pixel units at 1:1, ToDeviceLength leaves coordinates unchanged.
        renderContext.lpn(GraphicsUnit.Pixel);
        return ConvertPathWithUnits(path, renderContext);
    }

    /// <summary>
    /// Converts a <see cref="GraphicsPath" /> to a <see cref="ShapeElement4" />, using a
    /// supplied <see cref="RecordingGraphics" /> for coordinate translations.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="renderContext">The render context.</param>
    /// <returns>A <see cref="ShapeElement4" />.</returns>
    internal static ShapeElement4 ConvertPathWithUnits(GraphicsPath path, RecordingGraphics renderContext)
    {
        ShapeElement4 result = new ShapeElement4();

        // A null or empty path yields an empty shape rather than an exception.
        if (path == null || path.PointCount == 0)
            return result;

        // PathPoints returns a copy, so it is read once here instead of once per point.
        PointF[] pathPoints = path.PathPoints;

        int startIndex;
        int endIndex;
        byte pointType;
        bool isClosed;

        int subpathStartIndex;
        int subpathEndIndex;

        using (GraphicsPathIterator iterator = new GraphicsPathIterator(path))
        while (iterator.NextSubpath(out subpathStartIndex, out subpathEndIndex, out isClosed) > 0)
        {
            PathCollection subpath = new PathCollection();
            // Each subpath starts open and is marked closed only after at least one point type run
            // has been read.
            subpath.IsClosed(false);
            result.aroh(subpath);

            // NextPathType walks only the runs inside the current subpath, so this inner loop ends
            // at the subpath boundary.
            while (iterator.NextPathType(out pointType, out startIndex, out endIndex) > 0)
            {
                switch (pointType)
                {
                    // Line
                    case (byte)PathPointType.Line:

                        // Two floats per point, interleaved X then Y; a run from index 3 to 5
                        // gives 6 floats.
                        float[] vertices = new float[(endIndex - startIndex + 1) * 2];

                        int j = 0;
                        for (int i = startIndex; i <= endIndex; i++)
                        {
                            vertices[j++] = renderContext.ToDeviceLength(pathPoints[i].X);
                            vertices[j++] = renderContext.ToDeviceLength(pathPoints[i].Y);
                        }

                        BezierCurve line = new BezierCurve(vertices);
                        subpath.aroh(line);
                        break;

                    // Cubic bezier
                    case (byte)PathPointType.Bezier:

                        // Cubic beziers always come in a trio
                        if ((endIndex - startIndex) % 3 != 0)
                            throw new FormulaException(ErrorKind.InvalidData, "Invalid PathPointData.");

                        // Each segment shares its end point with the next segment's start, hence
                        // the step of 3 and the read of i + 3.
                        for (int i = startIndex; i < endIndex; i += 3)
                        {
                            PointQuad cb = new PointQuad();
                            cb.TopLeft(new PointF(renderContext.ToDeviceLength(pathPoints[i].X), renderContext.ToDeviceLength(pathPoints[i].Y)));
                            cb.TopRight(new PointF(renderContext.ToDeviceLength(pathPoints[i + 1].X), renderContext.ToDeviceLength(pathPoints[i + 1].Y)));
                            cb.BottomLeft(new PointF(renderContext.ToDeviceLength(pathPoints[i + 2].X), renderContext.ToDeviceLength(pathPoints[i + 2].Y)));
                            cb.BottomRight(new PointF(renderContext.ToDeviceLength(pathPoints[i + 3].X), renderContext.ToDeviceLength(pathPoints[i + 3].Y)));

                            BezierSegment bez = new BezierSegment(cb);
                            subpath.aroh(bez);
                        }

                        break;

                    // Start
                    case (byte)PathPointType.Start:
                        // Start points are covered by the following Line or Bezier run, which
                        // begins at the start index.
                        break;

                    default:
                        // Any other point type value stops the conversion here instead of dropping
                        // geometry.
                        throw new NotImplementedException("Unsupported PathPointType: " + pointType.ToString());
                }

                if (isClosed)
                    subpath.IsClosed(true);
            }
        }

        return result;
    }
}
