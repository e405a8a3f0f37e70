using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.VectorPaths;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.ShapeSegments;

/// <summary>
///     Represents a class for the virtual mask/vector mask
/// </summary>
internal sealed class PathRasterizer
{
    /// <summary>
    ///     Path resource containing points defining the virtual mask
    /// </summary>
    private readonly VectorPathDataResource pathDataResource;

    /// <summary>
    ///     Dictionary of the top border X coordinates of the virtual mask
    ///     Key is the Y coordinate, value is a dictionary of the X coordinates
    ///     Key is the X coordinates; value is the offset of it in the shape
    /// </summary>
    private readonly Dictionary<int, SortedList<int, double>> virtualMaskTopBorder;

    /// <summary>
    ///     List of points defining the virtual mask
    /// </summary>
    private readonly SortedList<double, PointF> virtualMaskPoints;

    /// <summary>
    ///     Horizontal resolution of the virtual mask in the own image domain
    /// </summary>
    private double horizontalResolution;

    /// <summary>
    ///     Vertical resolution of the virtual mask in the own image domain
    /// </summary>
    private double verticalResolution;

    /// <summary>
    ///     Array of the shape segments defining the virtual mask
    /// </summary>
    private BezierSegment[] shapeSegments;

    /// <summary>
    ///     Dictionary of segments and their bounding boxes
    /// </summary>
    private Dictionary<BezierSegment, RectangleF> shapeBounds;

    /// <summary>
    ///     Array of the X equation coefficients
    /// </summary>
    private double[][] xbounds;

    /// <summary>
    ///     Array of the Y equation coefficients
    /// </summary>
    private double[][] ybounds;

    /// <summary>
    ///     Bounds of the virtual mask
    /// </summary>
    private Rectangle bounds;

    /// <summary>
    ///     Initializes a new instance of the <see cref="PathRasterizer"/> class
    /// </summary>
    /// <param name="vectorPathDataResource">
    ///     Path resource containing points defining the virtual mask
    /// </param>
    /// <param name="layerWidth">
    ///     Width of the object being masked
    /// </param>
    /// <param name="layerHeight">
    ///     Height of the object being masked
    /// </param>
    public PathRasterizer(VectorPathDataResource vectorPathDataResource, int layerWidth, int layerHeight)
    {
        if (vectorPathDataResource == null)
        {
            // The message text comes from the encoded string table rather than a literal.
            throw new ArgumentNullException(nameof(vectorPathDataResource), StringTable.DecodeString(2109637227));
        }

        // Each side must be from 1 to 65535 pixels; zero would make the resolution division below
        // infinite.
        if (layerWidth <= 0 || layerHeight <= 0 || layerWidth > 65535 || layerHeight > 65535)
        {
            throw new ArgumentOutOfRangeException(
                $"Layer size must be: stencil width > 0, stencil weight > 0, stencil width <= {0xFFFF}, " +
                $"stencil weight <= {0xFFFF}");
        }

        this.virtualMaskTopBorder = new Dictionary<int, SortedList<int, double>>();
        this.virtualMaskPoints = new SortedList<double, PointF>();
        this.pathDataResource = vectorPathDataResource;
        // Path coordinates live in a fixed fixed-point space spanning 1.677696E+07 units per layer
        // side, so this is units per pixel; for a 1000 pixel wide layer it is 16776.96 units per
        // pixel.
        this.horizontalResolution = 1.677696E+07 / layerWidth;
        this.verticalResolution = 1.677696E+07 / layerHeight;
        // Initialize fills the bounds, segments and border tables, so every other member relies on
        // it having run here.
        this.Initialize();
    }

    /// <summary>
    ///     Gets the bounds of the virtual mask
    /// </summary>
    /// <returns>
    ///     Bounds of the virtual mask
    /// </returns>
    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    /// <summary>
    ///     Sets the bounds of the virtual mask
    /// </summary>
    /// <param name="value">
    ///     Bounds of the virtual mask
    /// </param>
    private void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }

    /// <summary>
    ///     Gets value indicating that the point is on the border of the virtual mask
    /// </summary>
    /// <param name="x">
    ///     X coordinate
    /// </param>
    /// <param name="y">
    ///     Y coordinate
    /// </param>
    /// <returns>
    ///     Value indicating that the point is on the border of the virtual mask
    /// </returns>
    public bool HasRunAt(int x, int y)
    {
        // Rows with no border pixels have no entry at all, so a missing row means no run.
        if (!this.virtualMaskTopBorder.TryGetValue(y, out SortedList<int, double> dict))
        {
            return false;
        }

        // Only pixels recorded as border crossings count; interior pixels are not stored here.
        return dict.ContainsKey(x);
    }

    /// <summary>
    ///     Gets value indicating that the point is inside the virtual mask
    /// </summary>
    /// <param name="x">
    ///     X coordinate
    /// </param>
    /// <param name="y">
    ///     Y coordinate
    /// </param>
    /// <returns>
    ///     Value indicating that the point is inside the virtual mask
    /// </returns>
    public bool IsPointInside(double x, double y)
    {
        Rectangle bounds = this.GetBounds();
        // Casts a ray from a point outside the mask bounds to the target and counts crossings: an
        // odd count means inside.
        double startX = -bounds.Width / 2;
        Rectangle bounds1 = this.GetBounds();
        double startY = -(bounds1.Height);
        Dictionary<double, PointF> pointsIntersection = this.PointsIntersection(startX, startY, x, y);
        // An even count can come from the ray grazing a vertex or tangent, so a second ray from a
        // different outside point is tried before deciding.
        if (pointsIntersection.Count % 2 != 1)
        {
            Rectangle bounds2 = this.GetBounds();
            double float1 = -(bounds2.Width);
            Rectangle bounds3 = this.GetBounds();
            pointsIntersection = this.PointsIntersection(float1, -(bounds3.Height / 2), x, y);
        }

        return pointsIntersection.Count % 2 == 1;
    }

    /// <summary>
    ///     Gets mask data collection
    /// </summary>
    /// <param name="antiAliasing">
    ///     Value indicating that the generated mask has the anti-aliasing
    /// </param>
    /// <returns>
    ///     Mask data collection
    /// </returns>
    public ChunkedByteArray RenderMask(bool antiAliasing)
    {
        Rectangle bounds = this.GetBounds();
        // One byte per mask pixel, row major, sized to the pixel bounds; an empty path gives a 1
        // by 1 style bounds from the sentinel min and max values.
        ChunkedByteArray result = new ChunkedByteArray((long)(bounds.Width * this.GetBounds().Height));
        // Border pixels are written first so the interior fill below only has to fill gaps between
        // them.
        this.FillBackground(result);
        // Without anti-aliasing only the border pixels are returned and the interior stays zero.
        if (!antiAliasing)
        {
            return result;
        }

        foreach (var y in this.virtualMaskTopBorder)
        {
            int intY = y.Key;
            int previousX = -1;
            // The first border pixel of a row has no predecessor, so gap filling starts from the
            // second one.
            bool isFirstRow = false;
            foreach (var x in y.Value)
            {
                int intX = x.Key;
                // A gap is filled only when both of its end pixels test as inside, which keeps the
                // span outside the shape between two separate edges empty.
                if (isFirstRow && intX - previousX > 1 && this.IsPointInside(previousX + 1, intY) && this.IsPointInside(intX - 1, intY))
                {
                    for (int x1 = previousX + 1; x1 < intX; x1++)
                    {
                        // Pixel coordinates are shifted by the bounds origin because the buffer
                        // starts at the top left of the mask bounds.
                        int resX = x1 - this.GetBounds().X;
                        int resY = intY - this.GetBounds().Y;
                        this.SetPixelValue(result, resX, resY, byte.MaxValue);
                    }
                }

                previousX = intX;
                isFirstRow = true;
            }
        }

        return result;
    }

    /// <summary>
    ///     Gets the rounded value from the double value
    /// </summary>
    /// <param name="value">
    ///     Double value
    /// </param>
    /// <param name="sign">
    ///     Sign required for the rounded value
    /// </param>
    /// <returns>
    ///     Rounded value
    /// </returns>
    private static double GetRoundedValue(double value, double sign)
    {
        // For a positive direction this is the part of the pixel on the far side of the rounded
        // centre; for x = 3.2 it gives 3 - 3.2 + 0.5 = 0.3.
        if (sign > 0)
        {
            return Math.Round(value) - value + 0.5;
        }

        if (sign < 0)
        {
            return value - Math.Round(value) + 0.5;
        }

        // A zero direction contributes no coverage along that axis.
        return 0;
    }

    /// <summary>
    ///     Gets the distribution ratio of an inclined line passing through the center of a pixel
    /// </summary>
    /// <param name="x">
    ///     X coordinate of the direction vector
    /// </param>
    /// <param name="y">
    ///     Y coordinate of the direction vector
    /// </param>
    /// <param name="virtualX">
    ///     Vertical distribution ratio of the line
    /// </param>
    /// <param name="virtualY">
    ///     Horizontal distribution ratio of the line
    /// </param>
    private static void GetDistributionRatio(double x, double y, out double virtualX, out double virtualY)
    {
        // Only magnitudes matter, so the two ratios always sum to 1.
        y = Math.Abs(y);
        x = Math.Abs(x);

        // The steeper axis takes the larger share; for a direction (1, 3) virtualX is 1/6 and
        // virtualY is 5/6.
        if (y > x)
        {
            virtualX = Math.Abs(x / y) / 2;
            virtualY = 1 - virtualX;
        }
        else if (y < x)
        {
            virtualY = Math.Abs(y / x) / 2;
            virtualX = 1 - virtualY;
        }
        else
        {
            virtualX = .5;
            virtualY = .5;
        }
    }

    /// <summary>
    ///     Gets the segment bound
    /// </summary>
    /// <param name="segment">
    ///     Segment to get its bounds
    /// </param>
    /// <returns>
    ///     Rectangle of bounds
    /// </returns>
    private static RectangleF GetSegmentBound(BezierSegment segment)
    {
        float minY = Math.Min(segment.StartPoint.Y, Math.Min(segment.FirstControlPoint.Y, Math.Min(segment.SecondControlPoint.Y, segment.EndPoint.Y)));
        float maxY = Math.Max(segment.StartPoint.Y, Math.Max(segment.FirstControlPoint.Y, Math.Max(segment.SecondControlPoint.Y, segment.EndPoint.Y)));
        float minX = Math.Min(segment.StartPoint.X, Math.Min(segment.FirstControlPoint.X, Math.Min(segment.SecondControlPoint.X, segment.EndPoint.X)));
        float maxX = Math.Max(segment.StartPoint.X, Math.Max(segment.FirstControlPoint.X, Math.Max(segment.SecondControlPoint.X, segment.EndPoint.X)));
        // X and Y are deliberately swapped here, matching the swapped ycoef, xcoef order used for
        // intersection tests and the swapped point checks in PointsOfIntersection.
        return new RectangleF(minY, minX, maxY - minY, maxX - minX);
    }

    /// <summary>
    ///     Fills a background in the blend image by the virtual mask data
    /// </summary>
    /// <param name="backgroundData">
    ///     Background layer data the virtual mask will be pasted onto
    /// </param>
    private void FillBackground(ChunkedByteArray backgroundData)
    {
        double maskXDoubleTemp = 0;
        double maskYDoubleTemp = 0;

        // Points are walked in key order, which is their position along the path, and the last
        // point pairs with the first to close the outline.
        for (int i = 0; i < this.virtualMaskPoints.Keys.Count; i++)
        {
            double distance = this.virtualMaskPoints.Keys[i];
            double nextDistance = i == this.virtualMaskPoints.Keys.Count - 1 ? this.virtualMaskPoints.Keys[0] : this.virtualMaskPoints.Keys[i + 1];
            PointF point = this.virtualMaskPoints[distance];
            PointF nextPoint = this.virtualMaskPoints[nextDistance];
            double startX = point.X / this.horizontalResolution;
            double startY = point.Y / this.verticalResolution;
            double endX = nextPoint.X / this.horizontalResolution;
            double endY = nextPoint.Y / this.verticalResolution;
            int xIntStart = (int)Math.Round(startX);
            int yIntStart = (int)Math.Round(startY);
            // Exactly horizontal or vertical steps fully cover their pixel, so it gets full
            // opacity without coverage estimation.
            if (GeometryHelper3.AreNearlyEqual(startX, endX, double.Epsilon) || GeometryHelper3.AreNearlyEqual(startY, endY, double.Epsilon))
            {
                maskXDoubleTemp = xIntStart - this.GetBounds().X;
                maskYDoubleTemp = yIntStart - this.GetBounds().Y;
                this.SetPixelValue(backgroundData, (int)maskXDoubleTemp, (int)maskYDoubleTemp, byte.MaxValue);
                continue;
            }

            byte opacity = this.GetPixelOpacity(point, i, out var nextProportionalPoint);

            maskXDoubleTemp = xIntStart - this.GetBounds().X;
            maskYDoubleTemp = yIntStart - this.GetBounds().Y;
            this.SetPixelValue(backgroundData, (int)maskXDoubleTemp, (int)maskYDoubleTemp, opacity);
            // An empty proportional point marks a straight crossing whose neighbour pixels are not
            // shaded.
            if (nextProportionalPoint.IsEmpty)
            {
                continue;
            }

            int xIntEnd = (int)Math.Round(nextProportionalPoint.X);
            int yIntEnd = (int)Math.Round(nextProportionalPoint.Y);

            // The neighbour pixel on the other side of the edge receives the remaining coverage,
            // 255 minus this pixel's opacity.
            if (!GeometryHelper3.AreNearlyEqual(xIntEnd, xIntStart, double.Epsilon))
            {
                maskXDoubleTemp = xIntEnd - this.GetBounds().X;
                maskYDoubleTemp = yIntStart - this.GetBounds().Y;
                this.SetPixelValue(backgroundData, (int)maskXDoubleTemp, (int)maskYDoubleTemp, 255 - opacity);
            }

            if (!GeometryHelper3.AreNearlyEqual(yIntEnd, yIntStart, double.Epsilon))
            {
                maskXDoubleTemp = xIntStart - this.GetBounds().X;
                maskYDoubleTemp = yIntEnd - this.GetBounds().Y;
                this.SetPixelValue(backgroundData, (int)maskXDoubleTemp, (int)maskYDoubleTemp, 255 - opacity);
            }
        }
    }

    /// <summary>
    ///     Sets the pixel value in the memory block
    /// </summary>
    /// <param name="memoryBlock">
    ///     Memory block to set the pixel value
    /// </param>
    /// <param name="x">
    ///     X coordinate
    /// </param>
    /// <param name="y">
    ///     Y coordinate
    /// </param>
    /// <param name="value">
    ///     Pixel opacity value
    /// </param>
    private void SetPixelValue(ChunkedByteArray memoryBlock, int x, int y, double value)
    {
        // Writes outside the mask bounds are silently dropped.
        if (x < 0 || y < 0 || x >= this.GetBounds().Width || y >= this.GetBounds().Height)
        {
            return;
        }

        // The value is rounded and clamped to 0 to 255 before storing as a byte.
        value = Math.Round(value);
        value = value < 0 ? 0 : value;
        value = value > 255 ? 255 : value;

        int pixIndex = (y * this.GetBounds().Width) + x;
        byte pixVal = memoryBlock[pixIndex];
        // A pixel already set is always overwritten, but an empty pixel is only set when the new
        // value is at least 10, so faint coverage does not start stray pixels.
        if (pixVal != 0)
        {
            memoryBlock[pixIndex] = (byte)value;
            return;
        }

        if (value >= 10)
        {
            memoryBlock[pixIndex] = (byte)value;
        }
    }

    /// <summary>
    ///     Initializes the Virtual mask class
    /// </summary>
    private void Initialize()
    {
        // Bounds in pixels must exist before the grid crossings can be computed.
        RectangleF rectangleF = this.InitializeMaskBoundariesPaths();
        this.InitializeMask(rectangleF);
    }

    /// <summary>
    ///     Initializes data of the virtual mask from bounding rectangle
    /// </summary>
    /// <returns>
    ///     Maximum rectangle of bounds of the virtual mask
    /// </returns>
    private RectangleF InitializeMaskBoundariesPaths()
    {
        this.shapeBounds = new Dictionary<BezierSegment, RectangleF>();
        List<Point[]> points = new List<Point[]>();
        List<BezierSegment> segments = new List<BezierSegment>();
        List<double[]> xcoefs = new List<double[]>();
        List<double[]> ycoefs = new List<double[]>();
        VectorPathType type = VectorPathType.OpenSubpathLengthRecord;
        // Sentinel bounds; they are replaced by the combined segment bounds below.
        RectangleF bounds = new RectangleF(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);

        points = new List<Point[]>();
        // Knot records accumulate until a length record starts the next subpath, at which point
        // the collected knots become segments under the previous subpath's type.
        foreach (VectorPathRecord record in this.pathDataResource.Paths)
        {
            BezierKnotRecord bezier = record as BezierKnotRecord;
            if (bezier != null)
            {
                points.Add(bezier.Points);
            }
            else if (record is LengthRecord lengthRecord)
            {
                if (points.Count > 0)
                {
                    this.ProcessPoints(points, type, segments, xcoefs, ycoefs);
                    points.Clear();
                }

                type = lengthRecord.Type;
            }
        }

        // The last subpath has no following length record, so it is flushed here.
        if (points.Count > 0)
        {
            this.ProcessPoints(points, type, segments, xcoefs, ycoefs);
        }

        this.shapeSegments = segments.ToArray();
        this.xbounds = xcoefs.ToArray();
        this.ybounds = ycoefs.ToArray();

        bounds = this.CombineSegmentBounds();
        // A path with no knots yields empty bounds instead of the union of nothing.
        if (segments.Count == 0)
        {
            bounds = RectangleF.Empty;
        }
        else
        {
            bounds = new RectangleF(
                (float)Math.Round(bounds.X / this.horizontalResolution),
                (float)Math.Round(bounds.Y / this.verticalResolution),
                (float)Math.Round(bounds.Width / this.horizontalResolution),
                (float)Math.Round(bounds.Height / this.verticalResolution));
        }

        return bounds;
    }

    /// <summary>
    ///     Process a list of points defining the virtual mask
    /// </summary>
    /// <param name="points">
    ///     List of points defining the virtual mask
    /// </param>
    /// <param name="type">
    ///     Length record type of the capping
    /// </param>
    /// <param name="segments">
    ///     List of shape segments
    /// </param>
    /// <param name="xcoefs">
    ///     List of X coordinates of bounds
    /// </param>
    /// <param name="ycoefs">
    ///     List of Y coordinates of bounds
    /// </param>
    private void ProcessPoints(List<Point[]> points, VectorPathType type, List<BezierSegment> segments, List<double[]> xcoefs, List<double[]> ycoefs)
    {
        for (int i = 0; i < points.Count; i++)
        {
            // The first knot pairs with the last one, so every subpath is treated as a closed
            // loop.
            Point[] first = i == 0 ? points[points.Count - 1] : points[i - 1];
            Point[] second = points[i];
            BezierSegment segment;

            // For an open subpath the closing segment uses the anchor points as control points,
            // giving a straight line instead of a curve.
            if (i == 0 && type == VectorPathType.OpenSubpathLengthRecord)
            {
                segment = new BezierSegment(new Point(first[1].X, first[1].Y), new Point(first[1].X, first[1].Y), new Point(second[1].X, second[1].Y), new Point(second[1].X, second[1].Y));
                segments.Add(segment);
            }
            else
            {
                // Each knot holds three points; index 1 is the anchor, 2 the leaving control and 0
                // the entering control.
                segment = new BezierSegment(new Point(first[1].X, first[1].Y), new Point(first[2].X, first[2].Y), new Point(second[0].X, second[0].Y), new Point(second[1].X, second[1].Y));
                segments.Add(segment);
            }

            // Coefficients are precomputed once so intersection queries do not rebuild them.
            xcoefs.Add(GeometryHelper3.GetCubicCoefficients(segment.StartPoint.X, segment.FirstControlPoint.X, segment.SecondControlPoint.X, (double)segment.EndPoint.X));
            ycoefs.Add(GeometryHelper3.GetCubicCoefficients(segment.StartPoint.Y, segment.FirstControlPoint.Y, segment.SecondControlPoint.Y, (double)segment.EndPoint.Y));
            this.shapeBounds[segment] = GetSegmentBound(segment);
        }
    }

    /// <summary>
    ///     Gets the bounding boxes of all shape segments combined together
    /// </summary>
    /// <returns>
    ///     Bounds of all shape segments combined together
    /// </returns>
    private RectangleF CombineSegmentBounds()
    {
        RectangleF result = RectangleF.Empty;
        foreach (var segmentBound in this.shapeBounds)
        {
            result = RectangleF.Union(result, segmentBound.Value);
        }

        return result;
    }

    /// <summary>
    ///     Initializes the virtual mask from the bounding rectangle
    /// </summary>
    /// <param name="outer">
    ///     Bounding rectangle
    /// </param>
    private void InitializeMask(RectangleF outer)
    {
        Dictionary<int, SortedList<double, PointF>> pointsPerRow = this.PointsOfIntersection(outer);
        this.virtualMaskPoints.Clear();
        this.virtualMaskTopBorder.Clear();

        int minX = int.MaxValue;
        int minY = int.MaxValue;
        int maxX = int.MinValue;
        int maxY = int.MinValue;
        // Starting at -1 instead of 0 keeps a first point rounding to pixel (0, 0) from being
        // treated as a repeat and skipped.
        int previousX = -1; // it's important to set it to an integer other than 0!!!
        int previousY = -1;

        foreach (var row in pointsPerRow)
        {
            foreach (var point in row.Value)
            {
                // Keys are positions along the path; a key seen twice is one crossing found by
                // both a row and a column scan.
                if (!this.virtualMaskPoints.ContainsKey(point.Key))
                {
                    this.virtualMaskPoints.Add(point.Key, point.Value);
                    int x = (int)Math.Round(point.Value.X / this.horizontalResolution);
                    int y = (int)Math.Round(point.Value.Y / this.verticalResolution);
                    // Consecutive crossings that round to the same pixel add only one border
                    // entry.
                    if (x != previousX || y != previousY)
                    {
                        if (x < minX)
                        {
                            minX = x;
                        }

                        if (y < minY)
                        {
                            minY = y;
                        }

                        if (x > maxX)
                        {
                            maxX = x;
                        }

                        if (y > maxY)
                        {
                            maxY = y;
                        }

                        if (!this.virtualMaskTopBorder.TryGetValue(y, out SortedList<int, double> instance))
                        {
                            this.virtualMaskTopBorder[y] = instance = new SortedList<int, double>();
                        }

                        instance[x] = point.Key;
                        previousX = x;
                        previousY = y;
                    }
                }
            }
        }

        // Width and height include both end pixels, so a single pixel gives a 1 by 1 rectangle.
        this.SetBounds(new Rectangle(minX, minY, maxX - minX + 1, maxY - minY + 1));
    }

    /// <summary>
    ///     Gets the points of intersection of the virtual mask and a grid with each cell pixel width and height
    /// </summary>
    /// <param name="outer">
    ///     Bounding rectangle the points of intersection will be calculated
    /// </param>
    /// <returns>
    ///     Collection of the points of intersection of the virtual mask and a grid with each cell pixel width and height
    /// </returns>
    private Dictionary<int, SortedList<double, PointF>> PointsOfIntersection(RectangleF outer)
    {
        int columnY;
        Dictionary<int, SortedList<double, PointF>> pointsPerRow = new Dictionary<int, SortedList<double, PointF>>();
        SortedList<double, PointF> fullRow;
        RectangleF intersectionBounds;
        // The scan lines run half a pixel beyond the bounds so crossings at the edges are not
        // missed; the third and fourth values are end coordinates, not sizes.
        intersectionBounds = new RectangleF(outer.X - 0.5f, outer.Y - 0.5f, outer.X + outer.Width + 1, outer.Y + outer.Height + 1);

        int rowY;

        for (rowY = (int)outer.Y; rowY < outer.Y + outer.Height; rowY++)
        {
            Dictionary<double, PointF> rowPoints = this.PointsIntersection(intersectionBounds.X, rowY, intersectionBounds.Width, rowY);
            foreach (var rowPoint in rowPoints)
            {
                // Crossings are grouped by the whole part of their key, which is the segment
                // index.
                columnY = (int)rowPoint.Key;
                if (!pointsPerRow.TryGetValue(columnY, out fullRow))
                {
                    pointsPerRow[columnY] = fullRow = new SortedList<double, PointF>();
                }

                // Row and column crossings share one sorted list per segment, ordered along the
                // segment.
                fullRow[rowPoint.Key] = rowPoint.Value;
            }
        }

        for (int columnX = (int)outer.X; columnX < outer.X + outer.Width; columnX++)
        {
            Dictionary<double, PointF> columnPoints = this.PointsIntersection(columnX, intersectionBounds.Y, columnX, intersectionBounds.Height);
            foreach (var columnPoint in columnPoints)
            {
                rowY = (int)columnPoint.Key;
                if (!pointsPerRow.TryGetValue(rowY, out fullRow))
                {
                    pointsPerRow[rowY] = fullRow = new SortedList<double, PointF>();
                }

                fullRow[columnPoint.Key] = columnPoint.Value;
            }
        }

        // Just under 1, so an end point is keyed after all crossings of segment i but before
        // segment i + 1.
        double epsilon = 1 - Math.Pow(0.1, 15);
        for (int i = 0; i < this.shapeSegments.Length; i++)
        {
            // The segment's own start and end points are added when the nearest crossings coincide
            // with them, so corners are not lost.
            if (pointsPerRow.TryGetValue(i, out fullRow))
            {
                PointF startsPointF = fullRow[fullRow.Keys[0]];
                PointF endsPointF = fullRow[fullRow.Keys[fullRow.Count - 1]];

                if (GeometryHelper3.AreNearlyEqual(startsPointF.X, this.shapeSegments[i].StartPoint.Y, double.Epsilon) ||
                    GeometryHelper3.AreNearlyEqual(startsPointF.Y, this.shapeSegments[i].StartPoint.X, double.Epsilon))
                {
                    fullRow[i] = new PointF((float)this.shapeSegments[i].StartPoint.Y, (float)this.shapeSegments[i].StartPoint.X);
                }

                if (GeometryHelper3.AreNearlyEqual(endsPointF.X, this.shapeSegments[i].EndPoint.Y, double.Epsilon) ||
                    GeometryHelper3.AreNearlyEqual(endsPointF.Y, this.shapeSegments[i].EndPoint.X, double.Epsilon))
                {
                    fullRow[i + epsilon] = new PointF((float)this.shapeSegments[i].EndPoint.Y, (float)this.shapeSegments[i].EndPoint.X);
                }
            }
        }

        return pointsPerRow;
    }

    /// <summary>
    ///     Gets the points of intersection between the segments and the cutting line
    /// </summary>
    /// <param name="x1">
    ///     X coordinate of the start point of the cutting line
    /// </param>
    /// <param name="y1">
    ///     Y coordinate of the start point of the cutting line
    /// </param>
    /// <param name="x2">
    ///     X coordinate of the end point of the cutting line
    /// </param>
    /// <param name="y2">
    ///     Y coordinate of the end point of the cutting line
    /// </param>
    /// <returns>
    ///     Points of intersection keyed by their position along the segments
    /// </returns>
    private Dictionary<double, PointF> PointsIntersection(double x1, double y1, double x2, double y2)
    {
        // Inputs are in pixels and are scaled into path units to match the segment coefficients.
        x1 *= this.horizontalResolution;
        y1 *= this.verticalResolution;
        x2 *= this.horizontalResolution;
        y2 *= this.verticalResolution;

        Dictionary<double, PointF> result = new Dictionary<double, PointF>();
        for (int i = 0; i < this.shapeSegments.Length; i++)
        {
            RectangleF bounds = this.shapeBounds[this.shapeSegments[i]];
            // Segments whose bounds neither contain an end of the line nor are crossed by it are
            // skipped before solving the cubic.
            if (!bounds.Contains((float)x1, (float)y1) && !bounds.Contains((float)x2, (float)y2) && !GeometryHelper3.RectangleIntersectsSegment(bounds, x1, y1, x2, y2))
            {
                continue;
            }

            double[] xcoef = this.xbounds[i];
            double[] ycoef = this.ybounds[i];
            Dictionary<double, PointF> intersections = GeometryHelper3.BezierCurveIntersections(ycoef, xcoef, x1, y1, x2, y2);
            foreach (var intersection in intersections)
            {
                // Adding the segment index to the curve parameter gives a key that orders all
                // crossings along the whole path.
                result[intersection.Key + i] = intersection.Value;
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the pixel opacity
    /// </summary>
    /// <param name="point">
    /// Point to get the pixel opacity for
    /// </param>
    /// <param name="indexPoint">
    /// Index of the point in the points list
    /// </param>
    /// <param name="proportionalPoint">
    /// Proportional point
    /// </param>
    /// <returns>Opacity of the pixel at the point coordinates</returns>
    private byte GetPixelOpacity(PointF point, int indexPoint, out PointF proportionalPoint)
    {
        double temp1;
        double temp2;
        double x = point.X / this.horizontalResolution;
        double y = point.Y / this.verticalResolution;
        double virtualX;
        double virtualY;
        bool straightLine;
        proportionalPoint = this.NextProportionalPoint(indexPoint, point, out straightLine);

        // proportionalPoint is in pixels here, while point is converted from path units above.
        double distanceX = proportionalPoint.X - x;
        double distanceY = proportionalPoint.Y - y;

        GetDistributionRatio(distanceX, distanceY, out virtualX, out virtualY);

        // For a straight crossing the distances themselves weigh the coverage and the neighbour
        // shading is turned off by clearing the point.
        if (straightLine)
        {
            temp1 = Math.Abs(distanceX);
            temp2 = Math.Abs(distanceY);
            proportionalPoint = PointF.Empty;
        }
        else
        {
            temp1 = GetRoundedValue(x, distanceX);
            temp2 = GetRoundedValue(y, distanceY);
        }

        double opacityX = temp1 * virtualX;
        double opacityY = temp2 * virtualY;

        // Each axis contributes its coverage share of 255; the cast to byte wraps rather than
        // clamps values over 255.
        int opacity = (int)((255d * opacityX) + (255d * opacityY));
        return (byte)opacity;
    }

    /// <summary>
    /// Finds a point one pixel off the edge towards the inside, used to judge how much of the edge
    /// pixel is covered; returns pixel coordinates.
    /// </summary>
    private PointF NextProportionalPoint(int index, PointF point, out bool straightLine)
    {
        PointF tempPoint;
        // The last point has no successor, so one is extrapolated by mirroring the previous point.
        if (index == this.virtualMaskPoints.Count - 1)
        {
            tempPoint = this.virtualMaskPoints.Values[index - 1];
            tempPoint = new PointF(point.X + (point.X - tempPoint.X), point.Y + (point.Y - tempPoint.Y));
        }
        else
        {
            tempPoint = this.virtualMaskPoints.Values[index + 1];
        }

        bool inside;

        double endX = tempPoint.X / this.horizontalResolution;
        double endY = tempPoint.Y / this.verticalResolution;
        double x = point.X / this.horizontalResolution;
        double y = point.Y / this.verticalResolution;
        PointF test = PointF.Empty;
        // Both sides of the edge normal are tried and the first that lies inside the shape is
        // used.
        PointF test2 = GeometryHelper3.PointAlongNormal(endX, endY, x, y, 1, 1);
        inside = this.IsPointInside(test2.X, test2.Y);
        if (inside)
        {
            tempPoint = test2;
        }

        if (!inside)
        {
            test = GeometryHelper3.PointAlongNormal(endX, endY, x, y, 1, -1);
            inside = this.IsPointInside(test.X, test.Y);
            if (inside)
            {
                tempPoint = test;
            }
        }

        straightLine = false;
        if (!inside)
        {
            Dictionary<double, PointF> intersections = this.PointsIntersection(test2.X, test2.Y, test.X, test.Y);
            // With neither side inside, a crossing between the two normal points is used instead;
            // with two crossings the farther one is taken and the edge is treated as straight.
            if (intersections.Count == 1)
            {
                foreach (var intersection in intersections)
                {
                    tempPoint = intersection.Value;
                }
            }
            else if (intersections.Count == 2)
            {
                double maxDistance = 0;
                foreach (var intersection in intersections)
                {
                    PointF value = intersection.Value;
                    double distance = Math.Abs(value.X - point.X) + Math.Abs(intersection.Value.Y - point.Y);
                    if (distance > maxDistance)
                    {
                        maxDistance = distance;
                        tempPoint = intersection.Value;
                    }
                }

                straightLine = true;
            }
            else
            {
                // When there is no usable crossing and the next point is more than about a pixel
                // away, the point itself is used.
                if (Math.Abs(x - endX) > 1.001 || Math.Abs(y - endY) > 1.001)
                {
                    tempPoint = point;
                }
            }

            // Points found in this branch are in path units and are scaled to pixels like the
            // inside branch results.
            tempPoint = new PointF((float)(tempPoint.X / this.horizontalResolution), (float)(tempPoint.Y / this.verticalResolution));
        }

        return tempPoint;
    }
}
