/// <summary>
/// Traces the opaque area of an image into a list of polygons.
/// </summary>
internal sealed class ImageTracer
{
    private float mWidth;
    private float mHeight;

    public ImageTracer()
    {
    }

    /// <summary>
    /// Traces the image and maps the result into bounds. It returns an empty builder when tracing
    /// finds nothing. It returns the unscaled paths when bounds already match the image size or
    /// either image dimension is zero, which also keeps the scale division from dividing by zero.
    /// </summary>
    internal static PathBuilder TraceScaled(byte[] imageBytes, System.Drawing.RectangleF bounds)
    {
        // Without image data the whole bounds rectangle is used.
        if (BytesHelper.IsNullOrEmpty(imageBytes))
        {
            return new PathBuilder(new PolygonPath(bounds));
        }

        ImageTracer tracer = new ImageTracer();
        PathBuilder paths = tracer.Trace(imageBytes);
        if (paths.GetCount() == 0)
        {
            return new PathBuilder();
        }

        float width = tracer.mWidth;
        float height = tracer.mHeight;
        if (bounds.Width == width && bounds.Height == height || (width == 0f || height == 0f))
        {
            return paths;
        }

        // The scale is appended before the translation, so the offset is not scaled. For example,
        // bounds at (10, 20) sized 200 by 100 on a 100 by 50 image scale by 2 and move (0, 0) to
        // (10, 20).
        if (bounds != System.Drawing.RectangleF.Empty)
        {
            TransformMatrix matrix = new TransformMatrix();
            matrix.Scale(bounds.Width / width, bounds.Height / height, System.Drawing.Drawing2D.MatrixOrder.Append);
            matrix.Translate(bounds.X, bounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            for (int i = 0; i < paths.GetCount(); i++)
            {
                paths[i].Transform(matrix);
            }
        }
        return paths;
    }

    /// <summary>
    /// Also records the bitmap size in mWidth and mHeight, which TraceScaled reads after this call;
    /// the bitmap is disposed when the using block ends.
    /// </summary>
    private PathBuilder Trace(byte[] imageBytes)
    {
        PathBuilder paths;
        using (Bitmap bitmap = new Bitmap(imageBytes))
        {
            paths = Trace(bitmap.GetMask(), bitmap.GetWidth(), bitmap.GetHeight());
            mWidth = bitmap.GetWidth();
            mHeight = bitmap.GetHeight();
        }
        return paths;
    }

    private static PathBuilder Trace(AlphaMask mask, int width, int height)
    {
        // A mask without transparency yields a single rectangle that covers the whole image.
        if (!mask.HasTransparency())
        {
            return new PathBuilder(new PolygonPath(new System.Drawing.PointF[]
            {
                new System.Drawing.PointF(0f, 0f),
                new System.Drawing.PointF((float)width, 0f),
                new System.Drawing.PointF((float)width, (float)height),
                new System.Drawing.PointF(0f, (float)height)
            }));
        }

        // For each row, these hold the column of the first and last non-zero mask byte, or -1 for
        // a row with none.
        int[] leftEdges = new int[height];
        int[] rightEdges = new int[height];
        FindEdges(mask, width, height, leftEdges, rightEdges);

        PathBuilder paths = new PathBuilder();
        PolygonPath path = new PolygonPath();
        int end = height;
        bool isInside = false;
        // Rows are walked from bottom to top, and each run of consecutive non-empty rows becomes
        // one polygon. Right edges are appended going up; when the run ends, left edges are
        // appended going down. For example, with height 4 and pixels only in rows 1 and 2, rows 2
        // and 1 add their right edges, row 0 ends the run, and AddLeftEdge adds the left edges for
        // rows 1 and then 2.
        for (int y = height - 1; y >= 0; y--)
        {
            if (rightEdges[y] != -1)
            {
                AppendPoint(path, new System.Drawing.PointF((float)rightEdges[y], (float)y));
                if (!isInside)
                {
                    // end marks one row past the lowest row of the run, so AddLeftEdge stops
                    // there.
                    end = y + 1;
                }
                isInside = true;
                // A run that reaches the top row never meets an empty row, so its left edge is
                // closed here and the path is added after the loop.
                if (y == 0)
                {
                    AddLeftEdge(path, leftEdges, y, end);
                }
            }
            else if (isInside)
            {
                isInside = false;
                AddLeftEdge(path, leftEdges, y, end);
                paths.Add(path);
                path = new PolygonPath();
            }
        }

        // Adds the last path when its run reached row 0; the empty path left after a run closed
        // inside the loop is dropped.
        if (path.GetCount() > 0)
        {
            paths.Add(path);
        }
        return paths;
    }

    /// <summary>
    /// Covers rows start to end - 1 in increasing order. Rows marked -1 are skipped, including the
    /// empty row passed as start.
    /// </summary>
    private static void AddLeftEdge(PolygonPath path, int[] leftEdges, int start, int end)
    {
        for (int y = start; y < end; y++)
        {
            if (leftEdges[y] != -1)
            {
                AppendPoint(path, new System.Drawing.PointF((float)leftEdges[y], (float)y));
            }
        }
    }

    private static void FindEdges(AlphaMask mask, int width, int height, int[] leftEdges, int[] rightEdges)
    {
        for (int y = 0; y < height; y++)
        {
            // The right edge is searched only for rows that have a left edge, because a row with
            // no filled byte has neither.
            leftEdges[y] = FindFirstPixel(y, width, mask);
            if (leftEdges[y] != -1)
            {
                rightEdges[y] = FindLastPixel(y, width, mask);
            }
            else
            {
                rightEdges[y] = -1;
            }
        }
    }

    private static int FindFirstPixel(int row, int width, AlphaMask mask)
    {
        for (int x = 0; x < width; x++)
        {
            // The mask is read as rows of width bytes each, and any non-zero byte counts as
            // filled.
            if (mask.GetData()[row * width + x] != 0)
            {
                return x;
            }
        }
        return -1;
    }

    private static int FindLastPixel(int row, int width, AlphaMask mask)
    {
        for (int x = width - 1; x > -1; x--)
        {
            if (mask.GetData()[row * width + x] != 0)
            {
                return x;
            }
        }
        return -1;
    }

    private static void AppendPoint(PolygonPath path, System.Drawing.PointF point)
    {
        // The first two points are always added, because collapsing needs two earlier points to
        // compare.
        int count = path.GetCount();
        if (count < 2)
        {
            path.AddPoint(point);
            return;
        }

        // Points on the same vertical line collapse into one segment.
        System.Drawing.PointF beforeLast = path[count - 2].GetPoint();
        System.Drawing.PointF last = path[count - 1].GetPoint();
        if (beforeLast.X == last.X && last.X == point.X)
        {
            // Replaces the middle point instead of adding a new one, so (5, 3), (5, 2) followed by
            // (5, 1) leaves (5, 3), (5, 1).
            path[count - 1] = new Vertex2(point);
            return;
        }
        path.AddPoint(point);
    }
}
