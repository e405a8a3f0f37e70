/*
 * Builds one merged contour from a single kind of input: path items, group items, an image with
 * its frame, a shape with its frame, or a plain rectangle. Setters record the input, and changing
 * the kind drops earlier path items and image bytes. GetGeometry builds on its first call and
 * caches the result. Contours from the chosen source are merged by PolygonClipper and normalized
 * unless image bytes are set. On any failure, the geometry becomes the bounding rectangle of a
 * fallback shape and a warning is reported.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ShapeGeometryBuilder
{
    private GeometrySource source;
    private readonly List<DrawingShape> pathItems = new List<DrawingShape>();
    private byte[] imageBytes;
    private System.Drawing.RectangleF frame = RectangleF.Empty;
    private ShapeGroup shape;
    private ContourList contours;
    private Contour2 geometry;
    private readonly IWarningCallback warningCallback;

    internal ShapeGeometryBuilder(IWarningCallback warningCallback)
    {
        this.warningCallback = warningCallback;
    }

    /// <summary>
    /// Appends rather than replaces: calls accumulate while the kind stays Paths, and the list
    /// restarts when switching from another kind.
    /// </summary>
    internal void SetPathItem(DrawingShape item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076760460));
        }

        if (source != GeometrySource.Paths)
        {
            pathItems.Clear();
            imageBytes = null;
            source = GeometrySource.Paths;
        }

        AddItem(item);
    }

    /// <summary>
    /// An empty frame also throws ArgumentNullException. Path items and the shape are kept, so
    /// paths added earlier are tried before the image is vectorized.
    /// </summary>
    internal void SetImage(byte[] imageBytes, System.Drawing.RectangleF frame)
    {
        if (imageBytes == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076760479));
        }

        if (frame.IsEmpty)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076760418));
        }

        source = GeometrySource.Image;
        this.imageBytes = imageBytes;
        this.frame = frame;
    }

    /// <summary>
    /// Works like SetPathItem under the Group kind; switching between Paths and Group also restarts
    /// the list.
    /// </summary>
    internal void AddPathItem(DrawingShape item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076760437));
        }

        if (source != GeometrySource.Group)
        {
            pathItems.Clear();
            imageBytes = null;
            source = GeometrySource.Group;
        }

        AddItem(item);
    }

    /// <summary>
    /// Replaces every other input; frame is not checked here.
    /// </summary>
    internal void SetShape(ShapeGroup shape, System.Drawing.RectangleF frame)
    {
        if (shape == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076760448));
        }

        pathItems.Clear();
        imageBytes = null;
        source = GeometrySource.Shape;
        this.shape = shape;
        this.frame = frame;
    }

    internal void SetRectangle(System.Drawing.RectangleF frame)
    {
        pathItems.Clear();
        imageBytes = null;
        shape = null;
        source = GeometrySource.Rectangle;
        this.frame = frame;
    }

    /// <summary>
    /// Wraps the contour's points as one path with a black 0.1 stroke inside a new group; a null
    /// contour gives an empty group.
    /// </summary>
    internal static ShapeGroup CreateShapeFromGeometry(Contour2 contour)
    {
        ShapeGroup group = new ShapeGroup(null);
        if (contour == null)
        {
            return group;
        }

        DrawingShape path = DrawingShape.CreateFromPoints(contour.GetPoints(), false, true);
        path.SetStroke(new NodeWriter2(ColorValue2.Black, 0.1f));
        group.AddChild(path);
        return group;
    }

    /// <summary>
    /// Nothing resets geometry or contours, so inputs set after the first call do not change the
    /// result.
    /// </summary>
    internal Contour2 GetGeometry()
    {
        if (geometry == null)
        {
            BuildGeometry();
        }

        return geometry;
    }

    /// <summary>
    /// A non-empty frame counts as content even with no items, image or shape.
    /// </summary>
    internal bool HasContent()
    {
        return pathItems.Count > 0 || imageBytes != null || shape != null || !frame.IsEmpty;
    }

    private void AddItem(DrawingShape item)
    {
        pathItems.Add(item);
    }

    private void BuildGeometry()
    {
        try
        {
            switch (source)
            {
                case GeometrySource.Paths:
                    CombinePaths();
                    break;
                case GeometrySource.Image:
                    BuildFromImage();
                    break;
                case GeometrySource.Group:
                    CombinePaths();
                    break;
                case GeometrySource.Shape:
                    BuildFromShape();
                    break;
                case GeometrySource.Rectangle:
                    BuildFromRectangle();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076760387));
            }

            // A source that produced nothing, such as an empty path list, merges an empty list
            // instead of null.
            if (contours == null)
            {
                contours = new ContourList();
            }

            geometry = PolygonClipper.MergePolygons(contours);
            // Image bytes are null for every kind except Image, so only non-image input is
            // normalized.
            if (imageBytes == null)
            {
                ContourNormalizer.Normalize(geometry);
            }
        }
        catch
        {
            // Any exception from building or merging replaces the geometry with the bounds of
            // GetFallbackShape. The warning is sent only when a callback was given.
            geometry = new Contour2(GetFallbackBounds());
            if (warningCallback != null)
            {
                warningCallback.Warning(new WarningInfo(WarningType.MinorFormattingLoss, WarningSource.Shapes, StringTable2.Lookup(-2076760404)));
            }
        }
    }

    /// <summary>
    /// The first item's contours seed a new list and later items are appended; contours already set
    /// are extended, not replaced.
    /// </summary>
    private void CombinePaths()
    {
        foreach (DrawingShape item in pathItems)
        {
            ContourList smoothed = PathSmoother.Smooth(item);
            if (contours == null)
            {
                contours = new ContourList(smoothed);
            }
            else
            {
                contours.AddRange(smoothed);
            }
        }
    }

    /// <summary>
    /// Path items that give at least one contour win over the image. Otherwise the image is
    /// vectorized inside frame, and an image with no contours becomes the frame rectangle.
    /// </summary>
    private void BuildFromImage()
    {
        if (pathItems.Count != 0)
        {
            CombinePaths();
            if (contours != null && contours.GetCount() != 0)
            {
                return;
            }
        }

        contours = BitmapVectorizer.Load(imageBytes, frame);
        if (contours.GetCount() == 0)
        {
            UseFrameRectangle();
        }
    }

    private void UseFrameRectangle()
    {
        // The corners run top-left, top-right, bottom-right, bottom-left; frame (10,20,30,40)
        // gives (10,20), (40,20), (40,60), (10,60).
        contours = new ContourList(new Contour2(new System.Drawing.PointF[] { new System.Drawing.PointF(frame.Left, frame.Top), new System.Drawing.PointF(frame.Right, frame.Top), new System.Drawing.PointF(frame.Right, frame.Bottom), new System.Drawing.PointF(frame.Left, frame.Bottom) }));
    }

    private void BuildFromShape()
    {
        contours = ShapeContourExtractor.Extract(shape, frame);
    }

    private void BuildFromRectangle()
    {
        contours = new ContourList(new Contour2(frame));
    }

    private System.Drawing.RectangleF GetFallbackBounds()
    {
        ShapeGroup group = GetFallbackShape();
        BoundsCalculator calculator = new BoundsCalculator();
        return calculator.Calculate((Drawable)group);
    }

    private ShapeGroup GetFallbackShape()
    {
        switch (source)
        {
            case GeometrySource.Paths:
            case GeometrySource.Group:
                return CreatePathGroup();
            case GeometrySource.Image:
                return CreateImageGroup();
            case GeometrySource.Shape:
                return shape;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076760387));
        }
    }

    private ShapeGroup CreatePathGroup()
    {
        ShapeGroup group = new ShapeGroup(null);
        group.AddChildren(pathItems);
        return group;
    }

    private ShapeGroup CreateImageGroup()
    {
        ShapeGroup group = new ShapeGroup(null);
        // Places the image at the frame's top-left corner, with the frame's size.
        group.AddChild(new Border3(new PointF(frame.Left, frame.Top), new SizeF(frame.Width, frame.Height), imageBytes));
        return group;
    }
}
