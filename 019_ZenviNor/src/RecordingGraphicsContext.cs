using System;
using System.Collections.Generic;

/// <summary>
/// Graphics object which records drawing calls as EMF+ records stored in an EMF comment.
/// </summary>
internal sealed class RecordingGraphicsContext : ContextHolderBase
{
    /// <summary>
    /// Current graphics state.
    /// </summary>
    private RenderBridge graphicsState;

    /// <summary>
    /// Raster backing the drawing state.
    /// </summary>
    private RasterImage3 backingRaster;

    /// <summary>
    /// Graphics comment storing EMF+ data.
    /// </summary>
    private EntityListRecord emfPlusComment;

    /// <summary>
    /// EMF+ records list.
    /// </summary>
    private List<PacketHeader3> emfPlusRecordList;

    /// <summary>
    /// Identifiers of the EMF+ objects already written.
    /// </summary>
    private ObjectIdCache objectIds = new ObjectIdCache();

    /// <summary>
    /// Holds the saved states and containers in open order; an entry's list index is the id written
    /// to its save or container record, so entries must be removed only from the end down.
    /// </summary>
    private List<object> _graphicsStates = new List<object>();

    /// <summary>
    /// Initializes a new instance of the RecordingGraphicsContext class.
    /// </summary>
    /// <param name="emfGraphics">EMF graphics object.</param>
    internal RecordingGraphicsContext(EmfDocument emfGraphics) : base(emfGraphics)
    {
        // The drawing state is backed by a raster of the metafile size, which lets clip, transform
        // and measuring queries be answered here while the records only replay them.
        this.backingRaster = new RasterImage3(emfGraphics.GetWidth(), emfGraphics.GetHeight());
        this.graphicsState = RenderBridge.FromHandle(this.backingRaster);
        this.emfPlusComment = new EntityListRecord();
        this.emfPlusComment.SetKind(EmfCommentRecord.EmfCommentType.EMR_COMMENT_EMFPLUS);
        this.emfPlusRecordList = new List<PacketHeader3>();
        // The comment gets its item array and size before it is inserted, so the file header is
        // updated with a valid record even while no drawing has been made.
        this.emfPlusComment.SetItems(this.emfPlusRecordList.ToArray());
        this.emfPlusComment.UpdateSize();
        // The single EMF+ comment is inserted once here; every later record goes into this same
        // comment through AddRecords rather than into the file.
        this.InsertRecord(this.emfPlusComment);
    }

    /// <summary>
    /// Gets EMF graphics object.
    /// </summary>
    public EmfDocument GetEmfGraphics()
    {
        var context = this.EmfGraphics;
        return (EmfDocument)context;
    }

    /// <summary>
    /// Releases all resources.
    /// </summary>
    public override void Dispose()
    {
        // The drawing states and their raster are released and the references dropped; any call
        // that adds a record after this fails because the record list and the id cache are null.
        if (this._graphicsStates != null)
        {
            this.ReleaseStatesFrom(0);
        }

        this.graphicsState.Dispose();
        this.backingRaster.Dispose();
        this.emfPlusComment = null;
        this.emfPlusRecordList = null;
        this._graphicsStates = null;
        this.objectIds = null;
    }

    /// <summary>
    /// Copies the drawing state values from source to target.
    /// </summary>
    private void CopyState(RenderBridge source, RenderBridge target)
    {
        target.SetFont(source.GetFont());
        target.SetTexture(source.GetTexture());
        target.SetBounds(source.GetBounds());
        target.SetColor(source.GetColor());
        target.SetWidth(source.GetWidth());
        target.SetShader(source.GetShader());
        target.SetImage(source.GetImage());
        target.SetStyle(source.GetStyle());
        target.SetIndex(source.GetIndex());
        target.SetLayer(source.GetLayer());
        target.SetTarget(source.GetTarget());
        target.Save(source.GetPen(), Brushes.Replace);
    }

    /// <summary>
    /// Creates a copy of the current drawing state.
    /// </summary>
    private RenderBridge SnapshotState()
    {
        var copy = RenderBridge.FromHandle(this.backingRaster);
        this.CopyState(this.graphicsState, copy);
        return copy;
    }

    /// <summary>
    /// Releases and removes the saved states and containers from the index on.
    /// </summary>
    private void ReleaseStatesFrom(int index)
    {
        for (int i = index; i < this._graphicsStates.Count; i++)
        {
            // Containers derive from ResourceKey4, so both kinds of entry hold their state there.
            ((ResourceKey4)this._graphicsStates[i]).GetContext().Dispose();
        }

        this._graphicsStates.RemoveRange(index, this._graphicsStates.Count - index);
    }

    /// <summary>
    /// Clears the drawing surface with the color.
    /// </summary>
    /// <param name="color">The color.</param>
    public override void SetColor(Color2 color)
    {
        var clearRecord = new ContentRecord2();
        clearRecord.SetFlags(0);
        clearRecord.SetColor(new CmykColor3(color));
        clearRecord.UpdateSizes();
        // A clear is written without a pen or brush, so it registers no object.
        this.AddRecords(new PacketHeader3[] { clearRecord });
    }

    /// <summary>
    /// Copies a screen region; not supported.
    /// </summary>
    public override void CopyFromScreen(IntPoint source, IntPoint destination, PixelPoint blockRegionSize)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Copies a screen region; not supported.
    /// </summary>
    public override void CopyFromScreen(IntPoint source, IntPoint destination, PixelPoint blockRegionSize, ExtraOptions copyPixelOperation)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Copies a screen region; not supported.
    /// </summary>
    public override void CopyFromScreen(int sourceX, int sourceY, int destinationX, int destinationY, PixelPoint blockRegionSize, ExtraOptions copyPixelOperation)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Draws an arc.
    /// </summary>
    public override void DrawArc(TransformHolder pen, IntRectangle rect, float startAngle, float sweepAngle)
    {
        this.DrawArc(pen, (FloatRect)rect, startAngle, sweepAngle);
    }

    /// <summary>
    /// Draws an arc.
    /// </summary>
    public override void DrawArc(TransformHolder pen, FloatRect rect, float startAngle, float sweepAngle)
    {
        if (pen == null)
        {
            // A null pen is rejected here because AddPenRecord would otherwise register it as an
            // object.
            throw new ArgumentNullException(ResourceStrings2.GetString(-923741101));
        }

        // The rectangle is stored through the record's SetPen setter; the pen itself is attached
        // only later by AddPenRecord as an object id in the flags.
        var arcRecord = new DrawArcRecord();
        arcRecord.SetPen(new FloatRect3(rect));
        arcRecord.SetStartAngle(startAngle);
        arcRecord.SetSweepAngle(sweepAngle);
        arcRecord.UpdateSizes();
        // AddPenRecord writes the pen object first when it is new, so the pen record always comes
        // before the drawing record that refers to it.
        this.AddPenRecord(pen, arcRecord);
    }

    /// <summary>
    /// Draws an arc.
    /// </summary>
    public override void DrawArc(TransformHolder pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        this.DrawArc(pen, new IntRectangle(x, y, width, height), (float)startAngle, (float)sweepAngle);
    }

    /// <summary>
    /// Draws an arc.
    /// </summary>
    public override void DrawArc(TransformHolder pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        this.DrawArc(pen, new FloatRect(x, y, width, height), startAngle, sweepAngle);
    }

    /// <summary>
    /// Draws a Bezier spline.
    /// </summary>
    public override void DrawBezier(TransformHolder pen, Offset2D pt1, Offset2D pt2, Offset2D pt3, Offset2D pt4)
    {
        this.DrawBeziers(pen, new Offset2D[] { pt1, pt2, pt3, pt4 });
    }

    /// <summary>
    /// Draws a Bezier spline.
    /// </summary>
    public override void DrawBezier(TransformHolder pen, IntPoint pt1, IntPoint pt2, IntPoint pt3, IntPoint pt4)
    {
        this.DrawBeziers(pen, new IntPoint[] { pt1, pt2, pt3, pt4 });
    }

    /// <summary>
    /// Draws a Bezier spline.
    /// </summary>
    public override void DrawBezier(TransformHolder pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
    {
        this.DrawBezier(pen, new Offset2D(x1, y1), new Offset2D(x2, y2), new Offset2D(x3, y3), new Offset2D(x4, y4));
    }

    /// <summary>
    /// Draws a series of Bezier splines.
    /// </summary>
    public override void DrawBeziers(TransformHolder pen, IntPoint[] points)
    {
        this.DrawBeziers(pen, this.ToFloatPoints(points));
    }

    /// <summary>
    /// Draws a series of Bezier splines.
    /// </summary>
    public override void DrawBeziers(TransformHolder pen, Offset2D[] points)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923741096));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923741139));
        }

        // A Bezier series needs a start point plus three points per curve, so the length must be
        // 4, 7, 10 and so on; the check below enforces 3n + 1.
        if (points.Length < 4)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923741134));
        }

        // For example 7 points give 7 % 3 = 1 and two curves; 6 points give 0 and are rejected.
        if (points.Length % 3 != 1)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740701));
        }

        var bezierRecord = new BezierRecord();
        bezierRecord.SetCount(points.Length);
        bezierRecord.SetItems(GraphicsConverter.ConvertPoints(points));
        bezierRecord.UpdateSizes();
        this.AddPenRecord(pen, bezierRecord);
    }

    /// <summary>
    /// Draws a closed cardinal spline.
    /// </summary>
    public override void DrawClosedCurve(TransformHolder pen, Offset2D[] points)
    {
        // 0.5 is the default tension used by every overload that takes none.
        this.DrawClosedCurve(pen, points, 0.5f, PolygonFillMode.Alternate);
    }

    /// <summary>
    /// Draws a closed cardinal spline.
    /// </summary>
    public override void DrawClosedCurve(TransformHolder pen, IntPoint[] points)
    {
        this.DrawClosedCurve(pen, points, 0.5f, PolygonFillMode.Alternate);
    }

    /// <summary>
    /// Draws a closed cardinal spline.
    /// </summary>
    public override void DrawClosedCurve(TransformHolder pen, IntPoint[] points, float tension, PolygonFillMode fillMode)
    {
        // The fill mode argument is not passed on; Alternate is always used for the drawn outline.
        this.DrawClosedCurve(pen, this.ToFloatPoints(points), tension, PolygonFillMode.Alternate);
    }

    /// <summary>
    /// Draws a closed cardinal spline.
    /// </summary>
    public override void DrawClosedCurve(TransformHolder pen, Offset2D[] points, float tension, PolygonFillMode fillMode)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740774));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740817));
        }

        // A closed cardinal spline needs at least three points to enclose any area.
        if (points.Length < 3)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740812));
        }

        var curveRecord = new DrawClosedCurveRecord();
        curveRecord.SetScale(tension);
        curveRecord.SetLevel(points.Length);
        curveRecord.SetItems(GraphicsConverter.ConvertPoints(points));
        curveRecord.UpdateSizes();
        this.AddPenRecord(pen, curveRecord);
    }

    /// <summary>
    /// Draws a cardinal spline.
    /// </summary>
    public override void DrawCurve(TransformHolder pen, IntPoint[] points)
    {
        this.DrawCurve(pen, points, 0.5f);
    }

    /// <summary>
    /// Draws a cardinal spline.
    /// </summary>
    public override void DrawCurve(TransformHolder pen, Offset2D[] points)
    {
        this.DrawCurve(pen, points, 0.5f);
    }

    /// <summary>
    /// Draws a cardinal spline.
    /// </summary>
    public override void DrawCurve(TransformHolder pen, Offset2D[] points, float tension)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740891));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740886));
        }

        if (points.Length < 3)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740812));
        }

        // The whole array is used as the curve: offset 0 and Length - 1 segments, e.g. 5 points
        // give 4 segments.
        this.DrawCurve(pen, points, 0, points.Length - 1, tension);
    }

    /// <summary>
    /// Draws a cardinal spline.
    /// </summary>
    public override void DrawCurve(TransformHolder pen, IntPoint[] points, float tension)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740865));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740924));
        }

        if (points.Length < 3)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740812));
        }

        this.DrawCurve(pen, points, 0, points.Length - 1, tension);
    }

    /// <summary>
    /// Draws a cardinal spline.
    /// </summary>
    public override void DrawCurve(TransformHolder pen, Offset2D[] points, int offset, int numberOfSegments)
    {
        this.DrawCurve(pen, points, offset, numberOfSegments, 0.5f);
    }

    /// <summary>
    /// Draws a cardinal spline.
    /// </summary>
    public override void DrawCurve(TransformHolder pen, IntPoint[] points, int offset, int numberOfSegments, float tension)
    {
        this.DrawCurve(pen, this.ToFloatPoints(points), offset, numberOfSegments, tension);
    }

    /// <summary>
    /// Draws a cardinal spline.
    /// </summary>
    public override void DrawCurve(TransformHolder pen, Offset2D[] points, int offset, int numberOfSegments, float tension)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740919));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740898));
        }

        if (points.Length < 3)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740812));
        }

        // A segment runs from point i to point i + 1, so offset + segments may reach at most the
        // last index; with 5 points, offset 1 allows at most 3 segments.
        if (numberOfSegments == 0 || offset + numberOfSegments > points.Length - 1)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923752359));
        }

        // All points are written with the offset and segment count, so neighbouring points outside
        // the drawn range can still shape the curve ends.
        var curveRecord = new FloatRecord();
        curveRecord.SetTension(tension);
        curveRecord.SetCount(points.Length);
        curveRecord.SetOffset(offset);
        curveRecord.SetSegmentCount(numberOfSegments);
        curveRecord.SetPoints(GraphicsConverter.ConvertPoints(points));
        curveRecord.UpdateSizes();
        this.AddPenRecord(pen, curveRecord);
    }

    /// <summary>
    /// Draws an ellipse.
    /// </summary>
    public override void DrawEllipse(TransformHolder pen, IntRectangle rect)
    {
        this.DrawEllipse(pen, (FloatRect)rect);
    }

    /// <summary>
    /// Draws an ellipse.
    /// </summary>
    public override void DrawEllipse(TransformHolder pen, FloatRect rect)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740445));
        }

        var ellipseRecord = new DrawEllipseRecord();
        ellipseRecord.SetPen(new FloatRect3(rect));
        ellipseRecord.UpdateSizes();
        this.AddPenRecord(pen, ellipseRecord);
    }

    /// <summary>
    /// Draws an ellipse.
    /// </summary>
    public override void DrawEllipse(TransformHolder pen, int x, int y, int width, int height)
    {
        this.DrawEllipse(pen, new IntRectangle(x, y, width, height));
    }

    /// <summary>
    /// Draws an ellipse.
    /// </summary>
    public override void DrawEllipse(TransformHolder pen, float x, float y, float width, float height)
    {
        this.DrawEllipse(pen, new FloatRect(x, y, width, height));
    }

    /// <summary>
    /// Draws an icon stretched to the rectangle.
    /// </summary>
    public override void DrawIcon(DataBuffer2 icon, IntRectangle rect)
    {
        if (icon == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740440));
        }

        var imageRecord = new ImagePointsRecord();
        // The icon gets its own image object id; icons and images share the same id cache.
        imageRecord.SetMode(this.GetIconId(icon));
        imageRecord.SetClipped(false);
        imageRecord.SetScaled(false);
        imageRecord.SetRotated(false);
        // uint.MaxValue as attributes id marks that no image attributes object is used.
        imageRecord.SetAttributes(uint.MaxValue);
        imageRecord.SetSource(MeasurementUnit.UnitTypePixel);
        // The source rectangle spans the whole icon from 0,0, sized by the icon's GetFlags and
        // GetLength values.
        imageRecord.SetTarget(new FloatRect3(new FloatRect(0f, 0f, icon.GetFlags(), icon.GetLength())));
        // Three destination points follow: upper-left, upper-right and lower-left; the fourth
        // corner of the parallelogram is implied.
        imageRecord.SetExtent(3u);
        imageRecord.SetPoints(new FloatPair[]
        {
            new FloatPair(new Offset2D(rect.GetLeft(), rect.GetTop())),
            new FloatPair(new Offset2D(rect.GetLeft() + rect.GetWidth(), rect.GetTop())),
            new FloatPair(new Offset2D(rect.GetLeft(), rect.GetTop() + rect.GetHeight()))
        });
        imageRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { imageRecord });
    }

    /// <summary>
    /// Draws an icon at the point.
    /// </summary>
    public override void DrawIcon(DataBuffer2 icon, int x, int y)
    {
        if (icon == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740419));
        }

        // The icon is drawn at its own size, taken from the same GetFlags and GetLength values
        // used for the source rectangle.
        this.DrawIcon(icon, new IntRectangle(x, y, icon.GetFlags(), icon.GetLength()));
    }

    /// <summary>
    /// Draws an icon unstretched at the rectangle location.
    /// </summary>
    public override void DrawBitmap(DataBuffer2 icon, IntRectangle rect)
    {
        if (icon == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740478));
        }

        // Only the rectangle's location is used; its size is replaced by the icon's own size, so
        // the icon is not stretched.
        this.DrawIcon(icon, new IntRectangle(rect.GetLeft(), rect.GetTop(), icon.GetFlags(), icon.GetLength()));
    }

    /// <summary>
    /// Draws an image at the point.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntPoint point)
    {
        this.DrawImage(image, (Offset2D)point);
    }

    /// <summary>
    /// Draws an image at the point.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, Offset2D point)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740457));
        }

        // With no source rectangle the whole image is used, given in pixels.
        this.DrawImage(image, point.GetX(), point.GetY(), new FloatRect(0f, 0f, image.GetWidth(), image.GetHeight()), UnitKind.Pixel);
    }

    /// <summary>
    /// Draws an image into the parallelogram.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntPoint[] points)
    {
        this.DrawImage(image, this.ToFloatPoints(points));
    }

    /// <summary>
    /// Draws an image into the parallelogram.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, Offset2D[] points)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740452));
        }

        this.DrawImage(image, points, new FloatRect(0f, 0f, image.GetWidth(), image.GetHeight()), UnitKind.Pixel);
    }

    /// <summary>
    /// Draws an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntRectangle rect)
    {
        this.DrawImage(image, (FloatRect)rect);
    }

    /// <summary>
    /// Draws an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, FloatRect rect)
    {
        // Unlike the other overloads, this one does not check image for null before reading its
        // width and height.
        this.DrawImage(image, this.ToDestinationPoints(rect), new FloatRect(0f, 0f, image.GetWidth(), image.GetHeight()), (ElementHandle)null);
    }

    /// <summary>
    /// Draws an image at the point.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, int x, int y)
    {
        this.DrawImage(image, new IntPoint(x, y));
    }

    /// <summary>
    /// Draws an image at the point.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, float x, float y)
    {
        this.DrawImage(image, new Offset2D(x, y));
    }

    /// <summary>
    /// Draws a portion of an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntRectangle destRect, IntRectangle srcRect, UnitKind srcUnit)
    {
        this.DrawImage(image, (FloatRect)destRect, (FloatRect)srcRect, srcUnit);
    }

    /// <summary>
    /// Draws a portion of an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, FloatRect destRect, FloatRect srcRect, UnitKind srcUnit)
    {
        this.DrawImage(image, this.ToDestinationPoints(destRect), srcRect, srcUnit);
    }

    /// <summary>
    /// Draws a portion of an image into the parallelogram.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntPoint[] points, IntRectangle srcRect, UnitKind srcUnit)
    {
        this.DrawImage(image, this.ToFloatPoints(points), (FloatRect)srcRect, srcUnit);
    }

    /// <summary>
    /// Draws a portion of an image into the parallelogram.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, Offset2D[] points, FloatRect srcRect, UnitKind srcUnit)
    {
        this.DrawImage(image, points, srcRect, srcUnit, (ElementHandle)null);
    }

    /// <summary>
    /// Draws a portion of an image into the parallelogram.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntPoint[] points, IntRectangle srcRect, UnitKind srcUnit, ElementHandle attributes)
    {
        this.DrawImage(image, this.ToFloatPoints(points), (FloatRect)srcRect, srcUnit, attributes);
    }

    /// <summary>
    /// Draws a portion of an image into the parallelogram.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, Offset2D[] points, FloatRect srcRect, UnitKind srcUnit, ElementHandle attributes)
    {
        // The source rectangle is first brought to pixels at 96 dpi; for units other than Display,
        // Pixel and World it is then scaled by the image values over 96.
        srcRect = ConvertRect(srcRect, srcUnit, UnitKind.Pixel);
        if (srcUnit != UnitKind.Display)
        {
            if (srcUnit != UnitKind.Pixel && srcUnit != UnitKind.World)
            {
                // For example an image value of 192 gives 192 / 96 = 2, doubling every source
                // coordinate.
                float scaleX = image.GetAngle() / this.GetHorizontalResolution();
                float scaleY = image.GetOpacity() / this.GetVerticalResolution();
                srcRect = new FloatRect(srcRect.GetX() * scaleX, srcRect.GetY() * scaleY, srcRect.GetWidth() * scaleX, srcRect.GetHeight() * scaleY);
            }
        }

        this.DrawImage(image, points, srcRect, attributes);
    }

    /// <summary>
    /// Writes the record drawing an image into the parallelogram.
    /// </summary>
    private void DrawImage(ImageLoaderBase image, Offset2D[] points, FloatRect srcRect, ElementHandle attributes)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740511));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740490));
        }

        // Exactly three points are required: upper-left, upper-right and lower-left of the target
        // parallelogram.
        if (points.Length != 3)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740485));
        }

        var imageRecord = new ImagePointsRecord();
        // The image id is taken before the attributes id; when attributes are given, the image is
        // first rendered with them into a new bitmap object.
        imageRecord.SetMode(this.GetImageId(image, attributes));
        imageRecord.SetClipped(false);
        imageRecord.SetScaled(false);
        imageRecord.SetRotated(false);
        // Both the image and its attributes id are written, so the attributes may be applied
        // twice: once baked into the bitmap and once by the record.
        imageRecord.SetAttributes(this.GetImageAttributesId(attributes));
        imageRecord.SetSource(MeasurementUnit.UnitTypePixel);
        imageRecord.SetTarget(new FloatRect3(srcRect));
        imageRecord.SetExtent(3u);
        imageRecord.SetPoints(new FloatPair[] { new FloatPair(points[0]), new FloatPair(points[1]), new FloatPair(points[2]) });
        imageRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { imageRecord });
    }

    /// <summary>
    /// Draws an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, int x, int y, int width, int height)
    {
        this.DrawImage(image, new IntRectangle(x, y, width, height));
    }

    /// <summary>
    /// Draws an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, float x, float y, float width, float height)
    {
        this.DrawImage(image, new FloatRect(x, y, width, height));
    }

    /// <summary>
    /// Draws a portion of an image at the point.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, int x, int y, IntRectangle srcRect, UnitKind srcUnit)
    {
        this.DrawImage(image, (float)x, (float)y, (FloatRect)srcRect, srcUnit);
    }

    /// <summary>
    /// Draws a portion of an image at the point.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, float x, float y, FloatRect srcRect, UnitKind srcUnit)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740596));
        }

        // Display cannot describe a source rectangle, so it is rejected here instead of reaching
        // the conversions below.
        if (srcUnit == UnitKind.Display)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740618), ResourceStrings2.GetString(-923740658));
        }

        srcRect = ConvertRect(srcRect, srcUnit, UnitKind.Pixel);
        float left = x;
        float top = y;
        // Width and height are taken after the pixel conversion but before the resolution scaling
        // below, so the scaling changes only srcRect and not the drawn size.
        float width = srcRect.GetWidth();
        float height = srcRect.GetHeight();
        if (srcUnit != UnitKind.Display)
        {
            if (srcUnit != UnitKind.Pixel && srcUnit != UnitKind.World)
            {
                float scaleX = image.GetAngle() / this.GetHorizontalResolution();
                float scaleY = image.GetOpacity() / this.GetVerticalResolution();
                srcRect = new FloatRect(srcRect.GetX() * scaleX, srcRect.GetY() * scaleY, srcRect.GetWidth() * scaleX, srcRect.GetHeight() * scaleY);
            }
        }

        // When both the page unit and the source unit are device units, only a wrapped bitmap
        // source is rescaled: by 96 over the image value.
        if (IsDeviceUnit(this.GetUnit()) && IsDeviceUnit(srcUnit))
        {
            if (image is WrappedByteSource)
            {
                width *= this.GetWidth() / image.GetAngle();
                height *= this.GetHeight() / image.GetOpacity();
            }
        }
        else if (IsDeviceUnit(srcUnit))
        {
            // When only the source is in device units, the size is converted from pixels at the
            // image's own resolution to the page unit at 96 dpi.
            width = ConvertUnits(width, UnitKind.Pixel, this.GetUnit(), image.GetAngle(), this.GetWidth());
            height = ConvertUnits(height, UnitKind.Pixel, this.GetUnit(), image.GetOpacity(), this.GetHeight());
        }
        else
        {
            // Otherwise the size is converted from pixels at the fixed 96 dpi resolution.
            width = ConvertUnits(width, UnitKind.Pixel, this.GetUnit(), this.GetHorizontalResolution(), this.GetWidth());
            height = ConvertUnits(height, UnitKind.Pixel, this.GetUnit(), this.GetVerticalResolution(), this.GetHeight());
        }

        // For any page unit but Display, the size is divided by the page scale, so a page scale of
        // 2 halves the drawn width and height.
        if (this.GetUnit() != UnitKind.Display)
        {
            // A page scale of zero would make these values infinite.
            width /= this.GetDpi();
            height /= this.GetDpi();
        }

        // The three corners keep the image upright: x grows to the right and y grows downward from
        // the given point.
        var points = new Offset2D[] { new Offset2D(left, top), new Offset2D(left + width, top), new Offset2D(left, top + height) };
        this.DrawImage(image, points, srcRect, (ElementHandle)null);
    }

    /// <summary>
    /// Gets the horizontal resolution used for image scaling.
    /// </summary>
    private float GetHorizontalResolution()
    {
        // A fixed 96 dpi is used, so scaling does not depend on any device.
        return 96f;
    }

    /// <summary>
    /// Draws a portion of an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntRectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, UnitKind srcUnit)
    {
        this.DrawImage(image, destRect, (float)srcX, (float)srcY, (float)srcWidth, (float)srcHeight, srcUnit);
    }

    /// <summary>
    /// Draws a portion of an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntRectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, UnitKind srcUnit)
    {
        this.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, (ElementHandle)null);
    }

    /// <summary>
    /// Draws a portion of an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntRectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, UnitKind srcUnit, ElementHandle attributes)
    {
        this.DrawImage(image, destRect, (float)srcX, (float)srcY, (float)srcWidth, (float)srcHeight, srcUnit, attributes);
    }

    /// <summary>
    /// Draws a portion of an image into the rectangle.
    /// </summary>
    public override void DrawImage(ImageLoaderBase image, IntRectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, UnitKind srcUnit, ElementHandle attributes)
    {
        var srcRect = new FloatRect(srcX, srcY, srcWidth, srcHeight);
        srcRect = ConvertRect(srcRect, srcUnit, UnitKind.Pixel);
        Offset2D[] points = this.ToDestinationPoints((FloatRect)destRect);
        if (srcUnit != UnitKind.Display)
        {
            if (srcUnit != UnitKind.Pixel && srcUnit != UnitKind.World)
            {
                float scaleX = image.GetAngle() / this.GetHorizontalResolution();
                float scaleY = image.GetOpacity() / this.GetVerticalResolution();
                srcRect = new FloatRect(srcRect.GetX() * scaleX, srcRect.GetY() * scaleY, srcRect.GetWidth() * scaleX, srcRect.GetHeight() * scaleY);
            }
        }

        this.DrawImage(image, points, srcRect, attributes);
    }

    /// <summary>
    /// Gets the vertical resolution used for image scaling.
    /// </summary>
    private float GetVerticalResolution()
    {
        return 96f;
    }

    /// <summary>
    /// Draws an image unscaled at the point.
    /// </summary>
    public override void DrawImageUnscaled(ImageLoaderBase image, IntPoint point)
    {
        this.DrawImageUnscaled(image, point.GetX(), point.GetY());
    }

    /// <summary>
    /// Draws an image unscaled at the rectangle location.
    /// </summary>
    public override void DrawImageUnscaled(ImageLoaderBase image, IntRectangle rect)
    {
        this.DrawImageUnscaled(image, rect.GetLocation());
    }

    /// <summary>
    /// Draws an image unscaled at the point.
    /// </summary>
    public override void DrawImageUnscaled(ImageLoaderBase image, int x, int y)
    {
        this.DrawImage(image, x, y);
    }

    /// <summary>
    /// Draws an image unscaled at the point.
    /// </summary>
    public override void DrawImageUnscaled(ImageLoaderBase image, int x, int y, int width, int height)
    {
        // Width and height are ignored; the image keeps its own size at the point.
        this.DrawImageUnscaled(image, x, y);
    }

    /// <summary>
    /// Draws an image unscaled and clipped to the rectangle.
    /// </summary>
    public override void FillRegion(ImageLoaderBase image, IntRectangle rect)
    {
        // The source rectangle starts at 0,0 with the target's size, so the image is cut to the
        // rectangle rather than stretched.
        this.DrawImage(image, rect, new IntRectangle(0, 0, rect.GetWidth(), rect.GetHeight()), UnitKind.Pixel);
    }

    /// <summary>
    /// Draws a line.
    /// </summary>
    public override void DrawLine(TransformHolder pen, Offset2D pt1, Offset2D pt2)
    {
        this.DrawLines(pen, new Offset2D[] { pt1, pt2 });
    }

    /// <summary>
    /// Draws a line.
    /// </summary>
    public override void DrawLine(TransformHolder pen, IntPoint pt1, IntPoint pt2)
    {
        this.DrawLines(pen, new IntPoint[] { pt1, pt2 });
    }

    /// <summary>
    /// Draws a line.
    /// </summary>
    public override void DrawLine(TransformHolder pen, int x1, int y1, int x2, int y2)
    {
        this.DrawLine(pen, new IntPoint(x1, y1), new IntPoint(x2, y2));
    }

    /// <summary>
    /// Draws a line.
    /// </summary>
    public override void DrawLine(TransformHolder pen, float x1, float y1, float x2, float y2)
    {
        this.DrawLine(pen, new Offset2D(x1, y1), new Offset2D(x2, y2));
    }

    /// <summary>
    /// Draws a series of connected lines.
    /// </summary>
    public override void DrawLines(TransformHolder pen, Offset2D[] points)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740653));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740648));
        }

        if (points.Length < 2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740179));
        }

        var linesRecord = new DrawingRecordState();
        // The flags carry the point count, so the record needs no other count field.
        linesRecord.SetFlags((uint)points.Length);
        linesRecord.SetItems(GraphicsConverter.ConvertPoints(points));
        linesRecord.UpdateSizes();
        this.AddPenRecord(pen, linesRecord);
    }

    /// <summary>
    /// Draws a series of connected lines.
    /// </summary>
    public override void DrawLines(TransformHolder pen, IntPoint[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740223));
        }

        if (points.Length < 2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740179));
        }

        // The pen is checked for null only by the called overload, after the point checks here.
        this.DrawLines(pen, this.ToFloatPoints(points));
    }

    /// <summary>
    /// Draws a path.
    /// </summary>
    public override void DrawShape(TransformHolder pen, PathBuilder5 path)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740202));
        }

        if (path == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740197));
        }

        // An empty path writes nothing, not even its pen or path object.
        if (path.ToPathData().GetPoints() == null || path.ToPathData().GetPoints().Length == 0)
        {
            return;
        }

        var pathRecord = new PathRecord();
        // The pen id is written before the path id, so the pen object record precedes the path
        // object record.
        pathRecord.SetFlags(this.GetPenId(pen));
        pathRecord.WriteByteValue(this.GetPathId(path));
        pathRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { pathRecord });
    }

    /// <summary>
    /// Draws a pie.
    /// </summary>
    public override void DrawPie(TransformHolder pen, IntRectangle rect, float startAngle, float sweepAngle)
    {
        this.DrawPie(pen, (FloatRect)rect, startAngle, sweepAngle);
    }

    /// <summary>
    /// Draws a pie.
    /// </summary>
    public override void DrawPie(TransformHolder pen, FloatRect rect, float startAngle, float sweepAngle)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740256));
        }

        var pieRecord = new PieRecord();
        pieRecord.SetBrush(new FloatRect3(rect));
        pieRecord.SetStartAngle(startAngle);
        pieRecord.SetSweepAngle(sweepAngle);
        pieRecord.UpdateSizes();
        this.AddPenRecord(pen, pieRecord);
    }

    /// <summary>
    /// Draws a pie.
    /// </summary>
    public override void DrawPie(TransformHolder pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        this.DrawPie(pen, new FloatRect(x, y, width, height), startAngle, sweepAngle);
    }

    /// <summary>
    /// Draws a pie.
    /// </summary>
    public override void DrawPie(TransformHolder pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        this.DrawPie(pen, new IntRectangle(x, y, width, height), (float)startAngle, (float)sweepAngle);
    }

    /// <summary>
    /// Draws a polygon.
    /// </summary>
    public override void DrawPolygon(TransformHolder pen, IntPoint[] points)
    {
        this.DrawPolygon(pen, this.ToFloatPoints(points));
    }

    /// <summary>
    /// Draws a polygon.
    /// </summary>
    public override void DrawPolygon(TransformHolder pen, Offset2D[] points)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740235));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740230));
        }

        // Two points are enough here; the closing flag set below draws the edge back to the first
        // point.
        if (points.Length < 2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740179));
        }

        var polygonRecord = new DrawingRecordState();
        polygonRecord.SetFlags((uint)points.Length);
        polygonRecord.SetItems(GraphicsConverter.ConvertPoints(points));
        // This flag makes the record a closed polygon instead of an open line series, which
        // DrawLines writes with the same record type.
        polygonRecord.SetFlagC(true);
        polygonRecord.UpdateSizes();
        this.AddPenRecord(pen, polygonRecord);
    }

    /// <summary>
    /// Draws a rectangle.
    /// </summary>
    public override void DrawRectangle(TransformHolder pen, IntRectangle rect)
    {
        this.DrawRectangles(pen, new IntRectangle[] { rect });
    }

    /// <summary>
    /// Draws a rectangle.
    /// </summary>
    public override void DrawRectangle(TransformHolder pen, float x, float y, float width, float height)
    {
        this.DrawRectangles(pen, new FloatRect[] { new FloatRect(x, y, width, height) });
    }

    /// <summary>
    /// Draws a rectangle.
    /// </summary>
    public override void DrawRectangle(TransformHolder pen, int x, int y, int width, int height)
    {
        this.DrawRectangle(pen, new IntRectangle(x, y, width, height));
    }

    /// <summary>
    /// Draws a series of rectangles.
    /// </summary>
    public override void DrawRectangles(TransformHolder pen, FloatRect[] rects)
    {
        if (pen == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740273));
        }

        if (rects == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740268));
        }

        // An empty array is rejected here, while FillRectangles accepts one and writes a record
        // with no rectangles.
        if (rects.Length == 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740179));
        }

        var rectsRecord = new DrawRectsRecord();
        rectsRecord.SetFlags((uint)rects.Length);
        var items = new FloatRect3[rects.Length];
        for (int i = 0; i < rects.Length; i++)
        {
            items[i] = new FloatRect3(rects[i]);
        }

        rectsRecord.SetChildren(items);
        rectsRecord.UpdateSizes();
        this.AddPenRecord(pen, rectsRecord);
    }

    /// <summary>
    /// Draws a series of rectangles.
    /// </summary>
    public override void DrawRectangles(TransformHolder pen, IntRectangle[] rects)
    {
        this.DrawRectangles(pen, this.ToFloatRects(rects));
    }

    /// <summary>
    /// Draws a text in the layout rectangle.
    /// </summary>
    public override void DrawString(string s, TextFont font, ManagedResource brush, FloatRect layoutRectangle)
    {
        this.DrawString(s, font, brush, layoutRectangle, (LayoutState)null);
    }

    /// <summary>
    /// Draws a text at the point.
    /// </summary>
    public override void DrawString(string s, TextFont font, ManagedResource brush, Offset2D point)
    {
        this.DrawString(s, font, brush, point, (LayoutState)null);
    }

    /// <summary>
    /// Draws a text at the point.
    /// </summary>
    public override void DrawString(string s, TextFont font, ManagedResource brush, Offset2D point, LayoutState format)
    {
        this.DrawString(s, font, brush, new FloatRect(point, new FloatPoint(0f, 0f)), format);
    }

    /// <summary>
    /// Draws a text in the layout rectangle.
    /// </summary>
    public override void DrawString(string s, TextFont font, ManagedResource brush, FloatRect layoutRectangle, LayoutState format)
    {
        if (s == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740263));
        }

        var stringRecord = new DrawStringRecord();
        stringRecord.SetText(s);
        stringRecord.SetLayoutMode(this.GetFontId(font));
        stringRecord.SetPositionX(this.GetBrushId(brush));
        stringRecord.SetPositionY(this.GetStringFormatId(format));
        // The record's brush id setter carries the text length in characters.
        stringRecord.SetBrushId(s.Length);
        stringRecord.SetFont(new FloatRect3(layoutRectangle));
        // This flag tells a reader whether the brush value is an ARGB color or an object id.
        stringRecord.SetShowBorder(brush is ResourceHandle);
        // The text is UTF-16, two bytes per character, and the record is padded to a multiple of
        // four bytes: 3 characters make 6 bytes and get 2 padding bytes, 4 characters get none.
        int padding = (4 - stringRecord.GetBrushId() * 2 % 4) % 4;
        stringRecord.SetPayload(new byte[padding]);
        stringRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { stringRecord });
    }

    /// <summary>
    /// Draws a text at the point.
    /// </summary>
    public override void DrawString(string s, TextFont font, ManagedResource brush, float x, float y)
    {
        this.DrawString(s, font, brush, x, y, (LayoutState)null);
    }

    /// <summary>
    /// Draws a text at the point.
    /// </summary>
    public override void DrawString(string s, TextFont font, ManagedResource brush, float x, float y, LayoutState format)
    {
        this.DrawString(s, font, brush, new Offset2D(x, y), format);
    }

    /// <summary>
    /// Closes the graphics container and restores its state.
    /// </summary>
    public override void SetClipRegion(CacheKey4 container)
    {
        if (container == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740306));
        }

        // An unknown or already closed container is ignored and writes no record.
        int index = this._graphicsStates.IndexOf(container);
        if (index != -1)
        {
            // The state captured when the container was opened is restored, dropping all changes
            // made inside it.
            this.CopyState(container.GetContext(), this.graphicsState);
            var endRecord = new UintKeyObject();
            endRecord.SetContainerTag((uint)index);
            endRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { endRecord });
            // Closing a container also drops every state and container opened after it, as their
            // ids are no longer valid.
            this.ReleaseStatesFrom(index);
        }
    }

    /// <summary>
    /// Opens a new graphics container.
    /// </summary>
    public override CacheKey4 BeginContainer()
    {
        // The id is the container's position in the list, which is why entries are only ever
        // removed from the end.
        int index = this._graphicsStates.Count;
        var container = new CacheKey4(this.graphicsState);
        container.SetContext(this.SnapshotState());
        this._graphicsStates.Add(container);
        var beginRecord = new HashKeyItem();
        beginRecord.SetKey((uint)index);
        beginRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { beginRecord });
        return container;
    }

    /// <summary>
    /// Opens a new graphics container with the transformation.
    /// </summary>
    public override CacheKey4 BeginContainer(IntRectangle dstRect, IntRectangle srcRect, UnitKind unit)
    {
        return this.BeginContainer((FloatRect)dstRect, (FloatRect)srcRect, unit);
    }

    /// <summary>
    /// Opens a new graphics container with the transformation.
    /// </summary>
    public override CacheKey4 BeginContainer(FloatRect dstRect, FloatRect srcRect, UnitKind unit)
    {
        // The destination and source rectangles define the container's transformation, mapping
        // srcRect in the given unit onto dstRect.
        int index = this._graphicsStates.Count;
        var container = new CacheKey4(this.graphicsState);
        container.SetContext(this.SnapshotState());
        container.SetSecond(dstRect);
        container.SetFirst(srcRect);
        container.SetVersion(unit);
        this._graphicsStates.Add(container);
        var beginRecord = new BeginContainerRecord();
        beginRecord.SetEndTag(new FloatRect3(srcRect));
        beginRecord.SetStartTag(new FloatRect3(dstRect));
        beginRecord.WriteType((MeasurementUnit)unit);
        beginRecord.SetDataSize((uint)index);
        beginRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { beginRecord });
        return container;
    }

    /// <summary>
    /// Saves the current graphics state.
    /// </summary>
    public override ResourceKey4 GetPen()
    {
        // A save state shares the same list and id numbering as containers, so saves and
        // containers nest together.
        int index = this._graphicsStates.Count;
        var state = new ResourceKey4(this.graphicsState);
        state.SetContext(this.SnapshotState());
        this._graphicsStates.Add(state);
        var saveRecord = new FlagsHolder();
        saveRecord.SetFlags((uint)index);
        saveRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { saveRecord });
        return state;
    }

    /// <summary>
    /// Restores a saved graphics state.
    /// </summary>
    public override void SetPen(ResourceKey4 state)
    {
        if (state == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740301));
        }

        // A state that was never saved here or was already removed is ignored and writes no
        // record.
        if (this._graphicsStates.Contains(state))
        {
            this.CopyState(state.GetContext(), this.graphicsState);
            int index = this._graphicsStates.IndexOf(state);
            var restoreRecord = new GraphicsStateRestore();
            restoreRecord.SetStateIndex((uint)index);
            restoreRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { restoreRecord });
            // Restoring a state removes it and everything saved after it.
            this.ReleaseStatesFrom(index);
        }
    }

    /// <summary>
    /// Adds a comment with the data.
    /// </summary>
    public override void SetImageData(byte[] data)
    {
        var commentRecord = new EmfPlusCommentRecord();
        // The data is padded to a multiple of four bytes, as EMF+ records are four-byte aligned.
        commentRecord.SetCommentData(GraphicsConverter.PadToMultipleOfFour(data));
        commentRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { commentRecord });
    }

    /// <summary>
    /// Excludes the rectangle from the clip region.
    /// </summary>
    public override void ExcludeClip(IntRectangle rect)
    {
        this.SetClip(rect, Brushes.Exclude);
    }

    /// <summary>
    /// Excludes the region from the clip region.
    /// </summary>
    public override void ExcludeClip(StoreHandle region)
    {
        this.SetClip(region, Brushes.Exclude);
    }

    /// <summary>
    /// Fills a closed cardinal spline.
    /// </summary>
    public override void FillClosedCurve(ManagedResource brush, Offset2D[] points)
    {
        this.FillClosedCurve(brush, points, PolygonFillMode.Alternate);
    }

    /// <summary>
    /// Fills a closed cardinal spline.
    /// </summary>
    public override void FillClosedCurve(ManagedResource brush, IntPoint[] points)
    {
        this.FillClosedCurve(brush, points, PolygonFillMode.Alternate);
    }

    /// <summary>
    /// Fills a closed cardinal spline.
    /// </summary>
    public override void FillClosedCurve(ManagedResource brush, Offset2D[] points, PolygonFillMode fillMode)
    {
        this.FillClosedCurve(brush, points, fillMode, 0.5f);
    }

    /// <summary>
    /// Fills a closed cardinal spline.
    /// </summary>
    public override void FillClosedCurve(ManagedResource brush, IntPoint[] points, PolygonFillMode fillMode)
    {
        this.FillClosedCurve(brush, points, fillMode, 0.5f);
    }

    /// <summary>
    /// Fills a closed cardinal spline.
    /// </summary>
    public override void FillClosedCurve(ManagedResource brush, Offset2D[] points, PolygonFillMode fillMode, float tension)
    {
        if (brush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740296));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740339));
        }

        if (points.Length < 3)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923740812));
        }

        var curveRecord = new FillClosedCurveRecord();
        // The winding fill mode is stored as this flag; Alternate leaves it cleared.
        curveRecord.SetWorldTransformFlag(fillMode == PolygonFillMode.Winding);
        curveRecord.SetTension(tension);
        curveRecord.SetSegmentCount(points.Length);
        curveRecord.SetPoints(GraphicsConverter.ConvertPoints(points));
        // Fill records get their size in AddBrushRecord after the brush is set.
        this.AddBrushRecord(brush, curveRecord);
    }

    /// <summary>
    /// Fills a closed cardinal spline.
    /// </summary>
    public override void FillClosedCurve(ManagedResource brush, IntPoint[] points, PolygonFillMode fillMode, float tension)
    {
        this.FillClosedCurve(brush, this.ToFloatPoints(points), fillMode, tension);
    }

    /// <summary>
    /// Fills an ellipse.
    /// </summary>
    public override void FillEllipse(ManagedResource brush, IntRectangle rect)
    {
        this.FillEllipse(brush, (FloatRect)rect);
    }

    /// <summary>
    /// Fills an ellipse.
    /// </summary>
    public override void FillEllipse(ManagedResource brush, FloatRect rect)
    {
        if (brush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740334));
        }

        var ellipseRecord = new FillEllipseRecord();
        ellipseRecord.SetBrush(new FloatRect3(rect));
        this.AddBrushRecord(brush, ellipseRecord);
    }

    /// <summary>
    /// Fills an ellipse.
    /// </summary>
    public override void FillEllipse(ManagedResource brush, float x, float y, float width, float height)
    {
        this.FillEllipse(brush, new FloatRect(x, y, width, height));
    }

    /// <summary>
    /// Fills an ellipse.
    /// </summary>
    public override void FillEllipse(ManagedResource brush, int x, int y, int width, int height)
    {
        this.FillEllipse(brush, new IntRectangle(x, y, width, height));
    }

    /// <summary>
    /// Fills a path.
    /// </summary>
    public override void DrawShapeIn(ManagedResource brush, PathBuilder5 path)
    {
        if (brush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740377));
        }

        if (path == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740372));
        }

        // An empty path writes no record and registers neither the brush nor the path.
        if (path.ToPathData().GetPoints() == null || path.ToPathData().GetPoints().Length == 0)
        {
            return;
        }

        var pathRecord = new FillPathRecord();
        pathRecord.WriteFlags(this.GetPathId(path));
        this.AddBrushRecord(brush, pathRecord);
    }

    /// <summary>
    /// Fills a pie.
    /// </summary>
    public override void FillPie(ManagedResource brush, IntRectangle rect, float startAngle, float sweepAngle)
    {
        this.FillPie(brush, (FloatRect)rect, startAngle, sweepAngle);
    }

    /// <summary>
    /// Fills a pie.
    /// </summary>
    public override void FillPie(ManagedResource brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        this.FillPie(brush, (FloatRect)new IntRectangle(x, y, width, height), (float)startAngle, (float)sweepAngle);
    }

    /// <summary>
    /// Fills a pie.
    /// </summary>
    public override void FillPie(ManagedResource brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        this.FillPie(brush, new FloatRect(x, y, width, height), startAngle, sweepAngle);
    }

    /// <summary>
    /// Writes the record filling a pie.
    /// </summary>
    private void FillPie(ManagedResource brush, FloatRect rect, float startAngle, float sweepAngle)
    {
        if (brush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740367));
        }

        var pieRecord = new FillPieRecord();
        pieRecord.SetBrush(new FloatRect3(rect));
        pieRecord.SetStartAngle(startAngle);
        pieRecord.SetSweepAngle(sweepAngle);
        this.AddBrushRecord(brush, pieRecord);
    }

    /// <summary>
    /// Fills a polygon.
    /// </summary>
    public override void FillPolygon(ManagedResource brush, Offset2D[] points)
    {
        this.FillPolygon(brush, points, PolygonFillMode.Alternate);
    }

    /// <summary>
    /// Fills a polygon.
    /// </summary>
    public override void FillPolygon(ManagedResource brush, IntPoint[] points)
    {
        this.FillPolygon(brush, points, PolygonFillMode.Alternate);
    }

    /// <summary>
    /// Fills a polygon.
    /// </summary>
    public override void FillPolygon(ManagedResource brush, IntPoint[] points, PolygonFillMode fillMode)
    {
        this.FillPolygon(brush, this.ToFloatPoints(points), fillMode);
    }

    /// <summary>
    /// Fills a polygon.
    /// </summary>
    public override void FillPolygon(ManagedResource brush, Offset2D[] points, PolygonFillMode fillMode)
    {
        if (brush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740410));
        }

        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740405));
        }

        var polygonRecord = new FillPolygonRecord();
        polygonRecord.SetPoints(GraphicsConverter.ConvertPoints(points));
        polygonRecord.SetVertexCount((uint)points.Length);
        // The winding fill mode is stored as this flag; Alternate leaves it cleared.
        polygonRecord.SetFlag13(fillMode == PolygonFillMode.Winding);
        this.AddBrushRecord(brush, polygonRecord);
    }

    /// <summary>
    /// Fills a rectangle.
    /// </summary>
    public override void FillRectangle(ManagedResource brush, FloatRect rect)
    {
        this.FillRectangles(brush, new FloatRect[] { rect });
    }

    /// <summary>
    /// Fills a rectangle.
    /// </summary>
    public override void FillRectangle(ManagedResource brush, IntRectangle rect)
    {
        this.FillRectangle(brush, (FloatRect)rect);
    }

    /// <summary>
    /// Fills a rectangle.
    /// </summary>
    public override void FillRectangle(ManagedResource brush, int x, int y, int width, int height)
    {
        this.FillRectangle(brush, new IntRectangle(x, y, width, height));
    }

    /// <summary>
    /// Fills a rectangle.
    /// </summary>
    public override void FillRectangle(ManagedResource brush, float x, float y, float width, float height)
    {
        this.FillRectangle(brush, new FloatRect(x, y, width, height));
    }

    /// <summary>
    /// Fills a series of rectangles.
    /// </summary>
    public override void FillRectangles(ManagedResource brush, IntRectangle[] rects)
    {
        this.FillRectangles(brush, this.ToFloatRects(rects));
    }

    /// <summary>
    /// Fills a series of rectangles.
    /// </summary>
    public override void FillRectangles(ManagedResource brush, FloatRect[] rects)
    {
        if (brush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923740400));
        }

        if (rects == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923735835));
        }

        var rectsRecord = new ImageNode();
        rectsRecord.Flags((uint)rects.Length);
        var items = new FloatRect3[rects.Length];
        for (int i = 0; i < rects.Length; i++)
        {
            items[i] = new FloatRect3(rects[i]);
        }

        rectsRecord.Items(items);
        this.AddBrushRecord(brush, rectsRecord);
    }

    /// <summary>
    /// Fills a region.
    /// </summary>
    public override void TransformIn(ManagedResource brush, StoreHandle region)
    {
        if (brush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923735830));
        }

        if (region == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923735809));
        }

        var regionRecord = new FillRegionKey();
        regionRecord.SetFlagsByte(this.GetRegionId(region));
        this.AddBrushRecord(brush, regionRecord);
    }

    /// <summary>
    /// Flushes pending operations; nothing to do here.
    /// </summary>
    public override void FlushGraphics()
    {
    }

    /// <summary>
    /// Flushes pending operations; nothing to do here.
    /// </summary>
    public override void FlushGraphics(Batch intention)
    {
    }

    /// <summary>
    /// Gets the nearest color; not supported.
    /// </summary>
    public override Color2 ConvertColor(Color2 color)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Intersects the clip region with the region.
    /// </summary>
    public override void IntersectClip(StoreHandle region)
    {
        this.SetClip(region, Brushes.Intersect);
    }

    /// <summary>
    /// Intersects the clip region with the rectangle.
    /// </summary>
    public override void IntersectClip(FloatRect rect)
    {
        this.SetClip(rect, Brushes.Intersect);
    }

    /// <summary>
    /// Intersects the clip region with the rectangle.
    /// </summary>
    public override void IntersectClip(IntRectangle rect)
    {
        this.SetClip(rect, Brushes.Intersect);
    }

    /// <summary>
    /// Checks whether the point is visible.
    /// </summary>
    public override bool IsVisible(IntPoint point)
    {
        return this.graphicsState.Contains(point);
    }

    /// <summary>
    /// Checks whether the rectangle is visible.
    /// </summary>
    public override bool IsVisible(FloatRect rect)
    {
        return this.graphicsState.Contains(rect);
    }

    /// <summary>
    /// Checks whether the point is visible.
    /// </summary>
    public override bool IsVisible(Offset2D point)
    {
        return this.graphicsState.Contains(point);
    }

    /// <summary>
    /// Checks whether the rectangle is visible.
    /// </summary>
    public override bool IsVisible(IntRectangle rect)
    {
        return this.graphicsState.Contains(rect);
    }

    /// <summary>
    /// Checks whether the point is visible.
    /// </summary>
    public override bool IsVisible(float x, float y)
    {
        return this.graphicsState.Contains(x, y);
    }

    /// <summary>
    /// Checks whether the point is visible.
    /// </summary>
    public override bool IsVisible(int x, int y)
    {
        return this.graphicsState.Contains(x, y);
    }

    /// <summary>
    /// Checks whether the rectangle is visible.
    /// </summary>
    public override bool IsVisible(float x, float y, float width, float height)
    {
        return this.graphicsState.Contains(x, y, width, height);
    }

    /// <summary>
    /// Checks whether the rectangle is visible.
    /// </summary>
    public override bool IsVisible(int x, int y, int width, int height)
    {
        return this.graphicsState.Contains(x, y, width, height);
    }

    /// <summary>
    /// Measures the character ranges of a text.
    /// </summary>
    public override StoreHandle[] MeasureCharacters(string text, TextFont font, FloatRect layoutRect, LayoutState format)
    {
        return this.graphicsState.Find(text, font, layoutRect, format != null ? format.Core() : null);
    }

    /// <summary>
    /// Measures a text.
    /// </summary>
    public override FloatPoint MeasureString(string text, TextFont font)
    {
        return this.graphicsState.Query(text, font);
    }

    /// <summary>
    /// Measures a text.
    /// </summary>
    public override FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea)
    {
        return this.graphicsState.Query(text, font, layoutArea);
    }

    /// <summary>
    /// Measures a text.
    /// </summary>
    public override FloatPoint MeasureString(string text, TextFont font, int width)
    {
        return this.graphicsState.Query(text, font, width);
    }

    /// <summary>
    /// Measures a text.
    /// </summary>
    public override FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea, LayoutState format)
    {
        return this.graphicsState.Query(text, font, layoutArea, format != null ? format.Core() : null);
    }

    /// <summary>
    /// Measures a text.
    /// </summary>
    public override FloatPoint MeasureString(string text, TextFont font, int width, LayoutState format)
    {
        return this.graphicsState.Query(text, font, width, format != null ? format.Core() : null);
    }

    /// <summary>
    /// Measures a text.
    /// </summary>
    public override FloatPoint MeasureString(string text, TextFont font, Offset2D origin, LayoutState format)
    {
        return this.graphicsState.Query(text, font, origin, format != null ? format.Core() : null);
    }

    /// <summary>
    /// Measures a text.
    /// </summary>
    public override FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea, LayoutState format, out int charactersFitted, out int linesFilled)
    {
        return this.graphicsState.Query(text, font, layoutArea, format != null ? format.Core() : null, out charactersFitted, out linesFilled);
    }

    /// <summary>
    /// Multiplies the world transformation by the matrix.
    /// </summary>
    public override void MultiplyTransform(AffineMatrix8 matrix)
    {
        this.MultiplyTransform(matrix, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Multiplies the world transformation by the matrix.
    /// </summary>
    public override void MultiplyTransform(AffineMatrix8 matrix, MatrixOrder order)
    {
        // The local state is updated first so later queries see the new transformation, then the
        // record replays it.
        this.graphicsState.Show(matrix, order);
        var transformRecord = new MultiplyWorldTransformRecord();
        transformRecord.SetTransform(GraphicsConverter.ConvertMatrix(matrix));
        // The flag is set only for Append; Prepend, the default, leaves it cleared.
        transformRecord.SetTransformFlag(order == MatrixOrder.Append);
        transformRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { transformRecord });
    }

    /// <summary>
    /// Resets the clip region to infinite.
    /// </summary>
    public override void Flush()
    {
        this.graphicsState.Refresh();
        var clipRecord = new ResetClipRecord();
        clipRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { clipRecord });
    }

    /// <summary>
    /// Resets the world transformation to identity.
    /// </summary>
    public override void EndFrame()
    {
        this.graphicsState.Commit();
        var transformRecord = new ResetWorldTransformRecord();
        transformRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { transformRecord });
    }

    /// <summary>
    /// Rotates the world transformation.
    /// </summary>
    public override void RotateTransform(float angle)
    {
        this.RotateTransform(angle, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Rotates the world transformation.
    /// </summary>
    public override void RotateTransform(float angle, MatrixOrder order)
    {
        this.graphicsState.Hide(angle, order);
        var rotateRecord = new WorldRotation();
        rotateRecord.SetRotationAngle(angle);
        rotateRecord.SetRotated(order == MatrixOrder.Append);
        rotateRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { rotateRecord });
    }

    /// <summary>
    /// Scales the world transformation.
    /// </summary>
    public override void ScaleTransform(float sx, float sy)
    {
        this.ScaleTransform(sx, sy, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Scales the world transformation.
    /// </summary>
    public override void ScaleTransform(float sx, float sy, MatrixOrder order)
    {
        this.graphicsState.Zoom(sx, sy, order);
        var scaleRecord = new WorldTransformRecord();
        scaleRecord.SetOffsetX(sx);
        scaleRecord.SetOffsetY(sy);
        scaleRecord.SetIsEnabled(order == MatrixOrder.Append);
        scaleRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { scaleRecord });
    }

    /// <summary>
    /// Sets the clip region to the rectangle.
    /// </summary>
    public override void SetClip(FloatRect rect)
    {
        this.SetClip(rect, Brushes.Replace);
    }

    /// <summary>
    /// Sets the clip region to the path.
    /// </summary>
    public override void SetClip(PathBuilder5 path)
    {
        this.SetClip(path, Brushes.Replace);
    }

    /// <summary>
    /// Sets the clip region to the rectangle.
    /// </summary>
    public override void SetClip(IntRectangle rect)
    {
        this.SetClip((FloatRect)rect);
    }

    /// <summary>
    /// Sets the clip region to the clip of other graphics.
    /// </summary>
    public override void SetClip(Canvas3 graphics)
    {
        this.SetClip(graphics, Brushes.Replace);
    }

    /// <summary>
    /// Gets the clip region.
    /// </summary>
    public override StoreHandle GetClip()
    {
        return this.graphicsState.GetPen();
    }

    /// <summary>
    /// Sets the clip region.
    /// </summary>
    public override void SetMatrix(StoreHandle region)
    {
        this.SetClip(region, Brushes.Replace);
    }

    /// <summary>
    /// Combines the clip region with the clip of other graphics.
    /// </summary>
    public override void SetClip(Canvas3 graphics, Brushes combineMode)
    {
        if (graphics == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923735868));
        }

        this.SetClip(graphics.GetClip(), combineMode);
    }

    /// <summary>
    /// Combines the clip region with the rectangle.
    /// </summary>
    public override void SetClip(IntRectangle rect, Brushes combineMode)
    {
        this.SetClip((FloatRect)rect, combineMode);
    }

    /// <summary>
    /// Combines the clip region with the rectangle.
    /// </summary>
    public override void SetClip(FloatRect rect, Brushes combineMode)
    {
        this.graphicsState.Save(rect, combineMode);
        var clipRectRecord = new EmfPlusClipRectRecord();
        clipRectRecord.SetRegion(new FloatRect3(rect));
        // The combine mode is written as its byte value, so the enum values must match the EMF+
        // combine modes.
        clipRectRecord.SetFlags((CombineMode)(byte)combineMode);
        clipRectRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { clipRectRecord });
    }

    /// <summary>
    /// Combines the clip region with the region.
    /// </summary>
    public override void SetClip(StoreHandle region, Brushes combineMode)
    {
        if (region == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923735863));
        }

        this.graphicsState.Save(region, combineMode);
        var clipRegionRecord = new ClipRegionRecord();
        clipRegionRecord.SetRegionId(this.GetRegionId(region));
        clipRegionRecord.SetCombineMode((CombineMode)(byte)combineMode);
        clipRegionRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { clipRegionRecord });
    }

    /// <summary>
    /// Combines the clip region with the path.
    /// </summary>
    public override void SetClip(PathBuilder5 path, Brushes combineMode)
    {
        if (path == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923735842));
        }

        this.graphicsState.Save(path, combineMode);
        var clipPathRecord = new ClipPathRecord();
        clipPathRecord.SetPayloadByte(this.GetPathId(path));
        clipPathRecord.SetKind((CombineMode)(byte)combineMode);
        clipPathRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { clipPathRecord });
    }

    /// <summary>
    /// Transforms points between coordinate spaces.
    /// </summary>
    public override void TransformPoints(Anchor2 destSpace, Anchor2 srcSpace, Offset2D[] points)
    {
        this.graphicsState.Merge(destSpace, srcSpace, points);
    }

    /// <summary>
    /// Transforms points between coordinate spaces.
    /// </summary>
    public override void TransformPoints(Anchor2 destSpace, Anchor2 srcSpace, IntPoint[] points)
    {
        this.graphicsState.Merge(destSpace, srcSpace, points);
    }

    /// <summary>
    /// Translates the clip region.
    /// </summary>
    public override void TranslateClip(int dx, int dy)
    {
        this.TranslateClip((float)dx, (float)dy);
    }

    /// <summary>
    /// Translates the clip region.
    /// </summary>
    public override void TranslateClip(float dx, float dy)
    {
        this.graphicsState.Offset(dx, dy);
        var offsetRecord = new FloatPoint2();
        offsetRecord.SetX(dx);
        offsetRecord.SetY(dy);
        offsetRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { offsetRecord });
    }

    /// <summary>
    /// Translates the world transformation.
    /// </summary>
    public override void TranslateTransform(float dx, float dy)
    {
        this.TranslateTransform(dx, dy, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Translates the world transformation.
    /// </summary>
    public override void TranslateTransform(float dx, float dy, MatrixOrder order)
    {
        this.graphicsState.Pan(dx, dy, order);
        var translateRecord = new WorldTranslateRecord();
        translateRecord.SetOffsetX(dx);
        translateRecord.SetOffsetY(dy);
        translateRecord.SetEnabledFlag(order == MatrixOrder.Append);
        translateRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { translateRecord });
    }

    /// <summary>
    /// Gets the clip bounds.
    /// </summary>
    public override FloatRect GetBrush()
    {
        return this.graphicsState.GetAnchor();
    }

    /// <summary>
    /// Gets the compositing mode.
    /// </summary>
    public override AlignmentKind GetFont()
    {
        return this.graphicsState.GetFont();
    }

    /// <summary>
    /// Sets the compositing mode.
    /// </summary>
    public override void SetFont(AlignmentKind mode)
    {
        // A record is written only on change, so repeated calls with the same mode add nothing.
        if (this.graphicsState.GetFont() != mode)
        {
            this.graphicsState.SetFont(mode);
            var modeRecord = new ObjectWrapper2();
            modeRecord.SetCompositingMode((CompositingMode)(byte)this.graphicsState.GetFont());
            modeRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { modeRecord });
        }
    }

    /// <summary>
    /// Gets the compositing quality.
    /// </summary>
    public override Brush7 GetPalette()
    {
        return this.graphicsState.GetTexture();
    }

    /// <summary>
    /// Sets the compositing quality.
    /// </summary>
    public override void SetPalette(Brush7 quality)
    {
        if (this.graphicsState.GetTexture() != quality)
        {
            this.graphicsState.SetTexture(quality);
            var qualityRecord = new CompositingQualityRecord();
            qualityRecord.SetQuality((CompositingQuality)(byte)this.graphicsState.GetTexture());
            qualityRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { qualityRecord });
        }
    }

    /// <summary>
    /// Gets the horizontal resolution.
    /// </summary>
    public override float GetWidth()
    {
        return 96f;
    }

    /// <summary>
    /// Gets the vertical resolution.
    /// </summary>
    public override float GetHeight()
    {
        return 96f;
    }

    /// <summary>
    /// Gets the interpolation mode.
    /// </summary>
    public override Clip GetStringFormat()
    {
        return this.graphicsState.GetBounds();
    }

    /// <summary>
    /// Sets the interpolation mode.
    /// </summary>
    public override void SetStringFormat(Clip mode)
    {
        // Low is never written and never stored, so setting it leaves the previous mode in place.
        if (mode == Clip.Low)
        {
            return;
        }

        if (this.graphicsState.GetBounds() != mode)
        {
            this.graphicsState.SetBounds(mode);
            var interpolationRecord = new InterpolationModeRecord();
            interpolationRecord.WriteMode((InterpolationMode2)(byte)this.graphicsState.GetBounds());
            interpolationRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { interpolationRecord });
        }
    }

    /// <summary>
    /// Gets whether the clip region is empty.
    /// </summary>
    public override bool IsClipEmpty()
    {
        return this.graphicsState.IsEnabled();
    }

    /// <summary>
    /// Gets whether the visible clip region is empty.
    /// </summary>
    public override bool IsAntialiased()
    {
        return this.graphicsState.IsReady();
    }

    /// <summary>
    /// Gets the page scale.
    /// </summary>
    public override float GetDpi()
    {
        return this.graphicsState.GetWidth();
    }

    /// <summary>
    /// Sets the page scale.
    /// </summary>
    public override void SetDpi(float scale)
    {
        if (this.graphicsState.GetWidth() != scale)
        {
            this.graphicsState.SetWidth(scale);
            var pageRecord = new SetPageTransformRecord();
            pageRecord.WriteScale(this.graphicsState.GetWidth());
            // The page transform record holds both scale and unit, so changing either one writes
            // both.
            pageRecord.WritePageUnit((MeasurementUnit)this.graphicsState.GetColor());
            pageRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { pageRecord });
        }
    }

    /// <summary>
    /// Gets the page unit.
    /// </summary>
    public override UnitKind GetUnit()
    {
        return this.graphicsState.GetColor();
    }

    /// <summary>
    /// Sets the page unit.
    /// </summary>
    public override void SetUnit(UnitKind unit)
    {
        if (this.graphicsState.GetColor() != unit)
        {
            this.graphicsState.SetColor(unit);
            var pageRecord = new SetPageTransformRecord();
            pageRecord.WriteScale(this.graphicsState.GetWidth());
            pageRecord.WritePageUnit((MeasurementUnit)this.graphicsState.GetColor());
            pageRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { pageRecord });
        }
    }

    /// <summary>
    /// Gets the pixel offset mode.
    /// </summary>
    public override HintMode GetSmoothing()
    {
        return this.graphicsState.GetShader();
    }

    /// <summary>
    /// Sets the pixel offset mode.
    /// </summary>
    public override void SetSmoothing(HintMode mode)
    {
        if (this.graphicsState.GetShader() != mode)
        {
            this.graphicsState.SetShader(mode);
            var offsetRecord = new PixelOffsetModeHolder();
            offsetRecord.SetOffsetMode((PixelOffsetMode)(byte)this.graphicsState.GetShader());
            offsetRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { offsetRecord });
        }
    }

    /// <summary>
    /// Gets the rendering origin.
    /// </summary>
    public override IntPoint GetLocation()
    {
        return this.graphicsState.GetImage();
    }

    /// <summary>
    /// Sets the rendering origin.
    /// </summary>
    public override void SetLocation(IntPoint origin)
    {
        if (this.graphicsState.GetImage() != origin)
        {
            this.graphicsState.SetImage(origin);
            var originRecord = new UintPair2();
            // Negative coordinates become large unsigned values through this cast.
            originRecord.SetFirstValue((uint)this.graphicsState.GetImage().GetX());
            originRecord.SetSecondValue((uint)this.graphicsState.GetImage().GetY());
            originRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { originRecord });
        }
    }

    /// <summary>
    /// Gets the smoothing mode.
    /// </summary>
    public override Image2 GetTextRenderer()
    {
        return this.graphicsState.GetStyle();
    }

    /// <summary>
    /// Sets the smoothing mode.
    /// </summary>
    public override void SetTextRenderer(Image2 mode)
    {
        if (this.graphicsState.GetStyle() != mode)
        {
            this.graphicsState.SetStyle(mode);
            var smoothingRecord = new AntiAliasSetting();
            smoothingRecord.SetMode((SmoothingMode2)(byte)this.graphicsState.GetStyle());
            // The extra flag is set only for AntiAlias and HighQuality.
            smoothingRecord.SetSmoothing(this.graphicsState.GetStyle() == Image2.AntiAlias || this.graphicsState.GetStyle() == Image2.HighQuality);
            smoothingRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { smoothingRecord });
        }
    }

    /// <summary>
    /// Gets the text contrast.
    /// </summary>
    public override int GetAlpha()
    {
        return this.graphicsState.GetIndex();
    }

    /// <summary>
    /// Sets the text contrast.
    /// </summary>
    public override void SetAlpha(int contrast)
    {
        // Text contrast is limited to 0 through 12; other values throw before any state changes.
        if (contrast < 0 || contrast > 12)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923735901));
        }

        if (this.graphicsState.GetIndex() != contrast)
        {
            this.graphicsState.SetIndex(contrast);
            var contrastRecord = new TextContrastRecord();
            contrastRecord.SetContrast((short)this.graphicsState.GetIndex());
            contrastRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { contrastRecord });
        }
    }

    /// <summary>
    /// Gets the text rendering hint.
    /// </summary>
    public override ColorMatrix3 GetCompositing()
    {
        return this.graphicsState.GetLayer();
    }

    /// <summary>
    /// Sets the text rendering hint.
    /// </summary>
    public override void SetCompositing(ColorMatrix3 hint)
    {
        if (this.graphicsState.GetLayer() != hint)
        {
            this.graphicsState.SetLayer(hint);
            var hintRecord = new TextRenderingHintRecord();
            hintRecord.WriteHint((TextRenderingMode)(byte)this.graphicsState.GetLayer());
            hintRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { hintRecord });
        }
    }

    /// <summary>
    /// Gets the world transformation.
    /// </summary>
    public override AffineMatrix8 GetTransform()
    {
        return this.graphicsState.GetTarget();
    }

    /// <summary>
    /// Sets the world transformation.
    /// </summary>
    public override void SetTransformMatrix(AffineMatrix8 matrix)
    {
        // The record stores the matrix read back from the state, not the argument itself.
        this.graphicsState.SetTarget(matrix);
        var transformRecord = new TransformRecord2();
        transformRecord.SetTarget(GraphicsConverter.ConvertMatrix(this.graphicsState.GetTarget()));
        transformRecord.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { transformRecord });
    }

    /// <summary>
    /// Gets the visible clip bounds.
    /// </summary>
    public override FloatRect GetFillBrush()
    {
        return this.GetBrush();
    }

    /// <summary>
    /// Adds a record drawn with the pen.
    /// </summary>
    private void AddPenRecord(TransformHolder pen, PacketHeader3 record)
    {
        // The pen id goes into the low flag byte of the record.
        record.SetFlagsByte(this.GetPenId(pen));
        this.AddRecords(new PacketHeader3[] { record });
    }

    /// <summary>
    /// Adds a record filled with the brush.
    /// </summary>
    private void AddBrushRecord(ManagedResource brush, KeyedEntity2 record)
    {
        // The active flag marks a solid color, so the key set next is an ARGB value rather than an
        // object id.
        record.SetActive(brush is ResourceHandle);
        record.SetKey(this.GetBrushId(brush));
        record.UpdateSizes();
        this.AddRecords(new PacketHeader3[] { record });
    }

    /// <summary>
    /// Appends records to the EMF+ comment and updates its size.
    /// </summary>
    private void AddRecords(PacketHeader3[] records)
    {
        // The running size is the comment's current data size plus the size of each new record.
        int size = (int)this.emfPlusComment.GetCommentIdentifier();
        foreach (PacketHeader3 record in records)
        {
            this.emfPlusRecordList.Add(record);
            size += record.Size();
        }

        this.emfPlusComment.SetItems(this.emfPlusRecordList.ToArray());
        this.emfPlusComment.SetCommentIdentifier((uint)size);
        // The revision value is the data size plus 12 bytes, e.g. 100 bytes of records give 112.
        this.emfPlusComment.SetRevision((int)this.emfPlusComment.GetCommentIdentifier() + 12);
        // The file header is updated after every append so its sizes match the grown comment.
        this.GetEmfGraphics().UpdateHeader();
    }

    /// <summary>
    /// Inserts the record before the last two records of the EMF file.
    /// </summary>
    private void InsertRecord(FileCacheKey record)
    {
        JilCollection records = this.GetEmfGraphics().GetState();
        // The comment goes before the last two records of the file; there must be at least two
        // records or the index is negative.
        int index = this.GetEmfGraphics().GetState().Count - 2;
        records.Insert(index, record);
        this.GetEmfGraphics().UpdateHeader();
    }

    /// <summary>
    /// Converts integer points to float points.
    /// </summary>
    private Offset2D[] ToFloatPoints(IntPoint[] points)
    {
        if (points == null)
        {
            // Null is passed through so the caller's own null check can report it.
            return null;
        }

        var result = new Offset2D[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            result[i] = (Offset2D)points[i];
        }

        return result;
    }

    /// <summary>
    /// Converts integer rectangles to float rectangles.
    /// </summary>
    private FloatRect[] ToFloatRects(IntRectangle[] rects)
    {
        if (rects == null)
        {
            return null;
        }

        var result = new FloatRect[rects.Length];
        for (int i = 0; i < rects.Length; i++)
        {
            result[i] = (FloatRect)rects[i];
        }

        return result;
    }

    /// <summary>
    /// Gets the upper-left, upper-right and lower-left corners of the rectangle.
    /// </summary>
    private Offset2D[] ToDestinationPoints(FloatRect rect)
    {
        return new Offset2D[]
        {
            new Offset2D(rect.GetX(), rect.GetY()),
            new Offset2D(rect.GetX() + rect.GetWidth(), rect.GetY()),
            new Offset2D(rect.GetX(), rect.GetY() + rect.GetHeight())
        };
    }

    /// <summary>
    /// Gets the object id of the pen, writing the pen object when new.
    /// </summary>
    private byte GetPenId(TransformHolder pen)
    {
        byte id;
        if (this.objectIds.Contains(pen))
        {
            id = this.objectIds.GetId(pen);
        }
        else
        {
            // The id is registered before the object record is written; ids are bytes, so only 256
            // distinct objects can be told apart.
            id = this.objectIds.RegisterId(pen);
            var objectRecord = new EmfPlusRecord();
            objectRecord.SetStyle(EmfObjectType.ObjectTypePen);
            objectRecord.SetData(GraphicsConverter.ConvertPen(pen));
            objectRecord.SetTypeByte(id);
            objectRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { objectRecord });
        }

        return id;
    }

    /// <summary>
    /// Gets the object id of the path, writing the path object when new.
    /// </summary>
    private byte GetPathId(PathBuilder5 path)
    {
        byte id;
        if (this.objectIds.Contains(path))
        {
            id = this.objectIds.GetId(path);
        }
        else
        {
            id = this.objectIds.RegisterId(path);
            var objectRecord = new EmfPlusRecord();
            objectRecord.SetStyle(EmfObjectType.ObjectTypePath);
            objectRecord.SetData(GraphicsConverter.ConvertPath(path));
            objectRecord.SetTypeByte(id);
            objectRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { objectRecord });
        }

        return id;
    }

    /// <summary>
    /// Gets the object id of the region, writing the region object when new.
    /// </summary>
    private byte GetRegionId(StoreHandle region)
    {
        byte id;
        if (this.objectIds.Contains(region))
        {
            id = this.objectIds.GetId(region);
        }
        else
        {
            // Regions and paths share the same id space as pens, brushes, fonts and images.
            id = this.objectIds.RegisterId(region);
            var objectRecord = new EmfPlusRecord();
            objectRecord.SetStyle(EmfObjectType.ObjectTypeRegion);
            objectRecord.SetData(GraphicsConverter.DeserializeObject(region));
            objectRecord.SetTypeByte(id);
            objectRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { objectRecord });
        }

        return id;
    }

    /// <summary>
    /// Gets the object id of the icon, writing the image object when new.
    /// </summary>
    private byte GetIconId(DataBuffer2 icon)
    {
        byte id;
        if (this.objectIds.Contains(icon))
        {
            id = this.objectIds.GetId(icon);
        }
        else
        {
            id = this.objectIds.RegisterId(icon);
            var objectRecord = new EmfPlusRecord();
            objectRecord.SetStyle(EmfObjectType.ObjectTypeImage);
            objectRecord.SetData(GraphicsConverter.ConvertBitmapImage(icon));
            objectRecord.SetTypeByte(id);
            objectRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { objectRecord });
        }

        return id;
    }

    /// <summary>
    /// Gets the object id of the image attributes, or uint.MaxValue when there are none.
    /// </summary>
    private uint GetImageAttributesId(ElementHandle attributes)
    {
        // uint.MaxValue means that no attributes object is used.
        uint id = uint.MaxValue;
        if (attributes != null)
        {
            if (this.objectIds.Contains(attributes))
            {
                id = this.objectIds.GetId(attributes);
            }
            else
            {
                id = this.objectIds.RegisterId(attributes);
                var objectRecord = new EmfPlusRecord();
                objectRecord.SetStyle(EmfObjectType.ObjectTypeImageAttributes);
                objectRecord.SetData(GraphicsConverter.ConvertImageAttributes(attributes));
                objectRecord.SetTypeByte((byte)id);
                // Image attributes ids are also byte values, cast here to fit the object record.
                objectRecord.UpdateSizes();
                this.AddRecords(new PacketHeader3[] { objectRecord });
            }
        }

        return id;
    }

    /// <summary>
    /// Gets the object id of the image, applying the attributes first when given.
    /// </summary>
    private byte GetImageId(ImageLoaderBase image, ElementHandle attributes)
    {
        if (attributes != null)
        {
            // A new wrapped bitmap is made on every call with attributes, so the same image drawn
            // twice with attributes gets two objects.
            image = new WrappedByteSource(GraphicsConverter.RenderToBitmap(image, attributes));
        }

        byte id;
        if (this.objectIds.Contains(image))
        {
            id = this.objectIds.GetId(image);
        }
        else
        {
            id = this.objectIds.RegisterId(image);
            var objectRecord = new EmfPlusRecord();
            objectRecord.SetStyle(EmfObjectType.ObjectTypeImage);
            objectRecord.SetData(GraphicsConverter.ConvertImageSource(image));
            objectRecord.SetTypeByte(id);
            objectRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { objectRecord });
        }

        return id;
    }

    /// <summary>
    /// Gets the ARGB color of a solid brush or the object id of any other brush.
    /// </summary>
    private int GetBrushId(ManagedResource brush)
    {
        // A solid brush is not registered: its color is returned directly as ARGB.
        if (brush is ResourceHandle)
        {
            Color2 color = ((ResourceHandle)brush).GetInner();
            // The ARGB value may be negative when alpha is 128 or more, which sets the sign bit.
            return color.ToArgb();
        }

        byte id;
        if (this.objectIds.Contains(brush))
        {
            id = this.objectIds.GetId(brush);
        }
        else
        {
            id = this.objectIds.RegisterId(brush);
            var objectRecord = new EmfPlusRecord();
            objectRecord.SetStyle(EmfObjectType.ObjectTypeBrush);
            objectRecord.SetData(GraphicsConverter.ConvertBrush(brush));
            objectRecord.SetTypeByte(id);
            objectRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { objectRecord });
        }

        return id;
    }

    /// <summary>
    /// Gets the object id of the string format, or -1 when there is none.
    /// </summary>
    private int GetStringFormatId(LayoutState format)
    {
        if (format == null)
        {
            // -1 marks that no string format object is used.
            return -1;
        }

        byte id;
        if (this.objectIds.Contains(format))
        {
            id = this.objectIds.GetId(format);
        }
        else
        {
            id = this.objectIds.RegisterId(format);
            var objectRecord = new EmfPlusRecord();
            objectRecord.SetStyle(EmfObjectType.ObjectTypeStringFormat);
            objectRecord.SetData(GraphicsConverter.ConvertLineCapData(format));
            objectRecord.SetTypeByte(id);
            objectRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { objectRecord });
        }

        return id;
    }

    /// <summary>
    /// Gets the object id of the font, writing the font object when new.
    /// </summary>
    private byte GetFontId(TextFont font)
    {
        byte id;
        if (this.objectIds.Contains(font))
        {
            id = this.objectIds.GetId(font);
        }
        else
        {
            id = this.objectIds.RegisterId(font);
            var objectRecord = new EmfPlusRecord();
            objectRecord.SetStyle(EmfObjectType.ObjectTypeFont);
            objectRecord.SetData(GraphicsConverter.ConvertFontFamily(font));
            objectRecord.SetTypeByte(id);
            objectRecord.UpdateSizes();
            this.AddRecords(new PacketHeader3[] { objectRecord });
        }

        return id;
    }

    /// <summary>
    /// Converts a length between units.
    /// </summary>
    private static float ConvertUnits(float value, UnitKind fromUnit, UnitKind toUnit, float fromDpi, float toDpi)
    {
        if (fromUnit == UnitKind.Display || fromUnit == UnitKind.Pixel || fromUnit == UnitKind.World)
        {
            if (toUnit == UnitKind.Display || toUnit == UnitKind.Pixel || toUnit == UnitKind.World)
            {
                if (Math.Abs(fromDpi - toDpi) < 0.001)
                {
                    return value;
                }
            }
        }

        float inches;
        switch (fromUnit)
        {
            case UnitKind.Display:
                inches = value / fromDpi;
                break;
            case UnitKind.Document:
                inches = value / 300f;
                break;
            case UnitKind.Inch:
                inches = value;
                break;
            case UnitKind.Millimeter:
                inches = value / 25.4f;
                break;
            case UnitKind.World:
            case UnitKind.Pixel:
                inches = value / fromDpi;
                break;
            case UnitKind.Point:
                inches = value / 72f;
                break;
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923735911));
        }

        float result;
        switch (toUnit)
        {
            case UnitKind.Display:
                result = inches * toDpi;
                break;
            case UnitKind.Document:
                result = inches * 300f;
                break;
            case UnitKind.Inch:
                result = inches;
                break;
            case UnitKind.Millimeter:
                result = inches * 25.4f;
                break;
            case UnitKind.World:
            case UnitKind.Pixel:
                result = inches * toDpi;
                break;
            case UnitKind.Point:
                result = inches * 72f;
                break;
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923735911));
        }

        return result;
    }

    /// <summary>
    /// Converts a length between units at 96 dpi.
    /// </summary>
    private static float ConvertUnits(float value, UnitKind fromUnit, UnitKind toUnit)
    {
        return ConvertUnits(value, fromUnit, toUnit, 96f, 96f);
    }

    /// <summary>
    /// Converts a rectangle between units at 96 dpi.
    /// </summary>
    private static FloatRect ConvertRect(FloatRect rect, UnitKind fromUnit, UnitKind toUnit)
    {
        return new FloatRect(
            ConvertUnits(rect.GetX(), fromUnit, toUnit),
            ConvertUnits(rect.GetY(), fromUnit, toUnit),
            ConvertUnits(rect.GetWidth(), fromUnit, toUnit),
            ConvertUnits(rect.GetHeight(), fromUnit, toUnit));
    }

    /// <summary>
    /// Converts a rectangle between units.
    /// </summary>
    private static FloatRect ConvertRect(FloatRect rect, UnitKind fromUnit, UnitKind toUnit, float fromDpi, float toDpi)
    {
        return new FloatRect(
            ConvertUnits(rect.GetX(), fromUnit, toUnit, fromDpi, toDpi),
            ConvertUnits(rect.GetY(), fromUnit, toUnit, fromDpi, toDpi),
            ConvertUnits(rect.GetWidth(), fromUnit, toUnit, fromDpi, toDpi),
            ConvertUnits(rect.GetHeight(), fromUnit, toUnit, fromDpi, toDpi));
    }

    /// <summary>
    /// Checks whether the unit is a device unit.
    /// </summary>
    private static bool IsDeviceUnit(UnitKind unit)
    {
        if (unit == UnitKind.Display || unit == UnitKind.Pixel)
        {
            return true;
        }

        return unit == UnitKind.World;
    }
}
