/// <summary>
/// Wraps one GraphicsContext2 and forwards drawing, path, clipping, transform, brush, font, colour
/// and blend-mode calls to it. The class itself keeps only a page size, two zoom values and a view
/// origin. Many method names do not match the canvas call they forward to: SetClip sets the fill
/// brush, SetColor sets the text font and LineTo adds a point marker. Read each method by its
/// target call. Both constructors create a fresh canvas and set the page size. Apart from the
/// public setters, DrawText is the only member that changes held state.
/// </summary>
internal sealed class CanvasContext
{
    private GraphicsContext2 canvas;
    private Aspose.PSD.Size pageSize;
    private float zoomX;
    private float zoomY;
    private Aspose.PSD.PointF viewOrigin;

    public CanvasContext(int originalWidth, int originalHeight)
    {
        // The page size is stored exactly as given, and nothing here rejects zero or negative
        // dimensions.
        this.SetPageSize(new Aspose.PSD.Size(originalWidth, originalHeight));
        this.SetCanvas(new GraphicsContext2());
    }

    /// <summary>
    /// The GarmenixCanvas built here from the page's children is not stored. Only the page size is kept,
    /// truncated to int.
    /// </summary>
    public CanvasContext(Aspose.Rendering.GarmenixPage page)
    {
        this.SetCanvas(new GraphicsContext2());
        Aspose.Rendering.GarmenixCanvas garmenixCanvas = new Aspose.Rendering.GarmenixCanvas();
        // Children are copied by index from 0 to GetChildCount() - 1 in page order. The count is
        // read again on each pass.
        for (int i = 0; i < page.GetChildCount(); ++i)
        {
            garmenixCanvas.AddChild(page[i]);
        }
        // Example: a page 612.7 wide and 792.2 high gives a page size of 612 by 792, because the
        // cast drops the fraction toward zero.
        this.SetPageSize(new Aspose.PSD.Size((int)page.GetWidth(), (int)page.GetHeight()));
    }

    internal GraphicsContext2 GetCanvas()
    {
        // This is always the canvas created in a constructor. SetCanvas is private and only the
        // constructors call it, so nothing replaces the canvas later.
        return this.canvas;
    }

    private void SetCanvas(GraphicsContext2 value)
    {
        this.canvas = value;
    }

    public Aspose.PSD.Size GetPageSize()
    {
        return this.pageSize;
    }

    private void SetPageSize(Aspose.PSD.Size value)
    {
        this.pageSize = value;
    }

    public float GetZoomX()
    {
        return this.zoomX;
    }

    public void SetZoomX(float value)
    {
        this.zoomX = value;
    }

    public float GetZoomY()
    {
        return this.zoomY;
    }

    public void SetZoomY(float value)
    {
        this.zoomY = value;
    }

    public Aspose.PSD.PointF GetViewOrigin()
    {
        return this.viewOrigin;
    }

    public void SetViewOrigin(Aspose.PSD.PointF value)
    {
        this.viewOrigin = value;
    }

    public void LineTo(Aspose.PSD.PointF point)
    {
        // This only adds a point marker to the canvas and draws no segment from any previous
        // point.
        this.GetCanvas().AddPointMarker(point);
    }

    public void AddLine(Aspose.PSD.PointF start, Aspose.PSD.PointF end)
    {
        this.GetCanvas().AddLine(start, end);
    }

    public void AddRectangle(Aspose.PSD.RectangleF rect)
    {
        this.GetCanvas().AddRectangle(rect);
    }

    public void StrokeRectangle(Aspose.PSD.RectangleF rect)
    {
        this.GetCanvas().StrokeRectangle(rect);
    }

    public void AddRectangleSized(Aspose.PSD.RectangleF rect, Aspose.PSD.SizeF size)
    {
        this.GetCanvas().AddRectangleSized(rect, size);
    }

    public void AddRectangleBetween(Aspose.PSD.Rectangle rect, Aspose.PSD.Point start, Aspose.PSD.Point end)
    {
        this.GetCanvas().AddRectangleBetween(rect, start, end);
    }

    public void AddRoundedRectangle(Aspose.PSD.RectangleF rect, float radiusX, float radiusY)
    {
        this.GetCanvas().AddRoundedRectangle(rect, radiusX, radiusY);
    }

    public void ClipToRectangle(Aspose.PSD.RectangleF rect)
    {
        this.GetCanvas().ClipToRectangle(rect);
    }

    public void StrokeRectangleBetween(Aspose.PSD.Rectangle rect, Aspose.PSD.Point start, Aspose.PSD.Point end)
    {
        this.GetCanvas().StrokeRectangleBetween(rect, start, end);
    }

    public void ClipToRectangleBetween(Aspose.PSD.Rectangle rect, Aspose.PSD.Point start, Aspose.PSD.Point end)
    {
        this.GetCanvas().ClipToRectangleBetween(rect, start, end);
    }

    public void StrokeRoundedRectangle(Aspose.PSD.RectangleF rect, float radiusX, float radiusY)
    {
        this.GetCanvas().StrokeRoundedRectangle(rect, radiusX, radiusY);
    }

    public void AddPolygon(Aspose.PSD.PointF[] points)
    {
        this.GetCanvas().AddPolygon(points);
    }

    public void StrokePolygon(Aspose.PSD.PointF[] points)
    {
        this.GetCanvas().StrokePolygon(points);
    }

    internal void AddPath(PathData2 path)
    {
        this.GetCanvas().AddPath(path);
    }

    internal void StrokePath(PathData2 path)
    {
        this.GetCanvas().StrokePath(path);
    }

    public void ClipToPolygon(Aspose.PSD.PointF[] points)
    {
        this.GetCanvas().ClipToPolygon(points);
    }

    public void DrawImage(Aspose.PSD.RasterImage image, Aspose.PSD.PointF position, Aspose.PSD.SizeF destSize, BlendMode2 blendMode, bool isHighest)
    {
        // Position and size are joined into one RectangleF destination. The canvas receives the
        // rectangle before the image.
        this.GetCanvas().DrawImage(new Aspose.PSD.RectangleF(position, destSize), image, blendMode, isHighest);
    }

    public void DrawText(string str, Aspose.PSD.PointF position)
    {
        AffineMatrix2 matrix = this.GetCanvas().GetTransformField();
        // The six components of the canvas's current transform field are copied into a new
        // AffineMatrix2, and that new matrix is what DrawText receives.
        AffineMatrix2 matrix2 = new AffineMatrix2(matrix.GetM11(), matrix.GetM12(), matrix.GetM21(), matrix.GetM22(), matrix.GetOffsetX(), matrix.GetOffsetY());
        Aspose.PSD.SizeF sizeF = this.GetCanvas().DrawText(str, position, matrix2);
        // The returned text width is added to zoomX, so successive calls accumulate. Example:
        // strings 30 and 45 wide raise zoomX from 0 to 75. zoomY is untouched.
        this.SetZoomX(this.GetZoomX() + sizeF.Width);
    }

    public void SetBrush(StrokeStyle style)
    {
        // SetBrush sets the stroke pen, and GetBrush reads back the stroke style.
        this.GetCanvas().SetStrokePen(style);
    }

    public StrokeStyle GetBrush()
    {
        // The canvas must be an ExtendedCanvas, or the cast throws InvalidCastException. GetColor
        // relies on the same cast.
        return ((ExtendedCanvas)this.GetCanvas()).GetStrokeStyle();
    }

    public AffineMatrix2 GetTransform()
    {
        return this.GetCanvas().GetTransform();
    }

    public void SetCoordinate(float x, float y, bool isInverted)
    {
        // Forwards to SetTransformScale. SetCoordinateRelative forwards to SetTransformRotate and
        // SetCoordinateAbsolute to ApplyMatrixOrder, each with the same three arguments.
        this.GetCanvas().SetTransformScale(x, y, isInverted);
    }

    public void SetCoordinateRelative(float x, float y, bool isInverted)
    {
        this.GetCanvas().SetTransformRotate(x, y, isInverted);
    }

    public void SetTransform(AffineMatrix2 matrix)
    {
        this.GetCanvas().SetTransform(matrix);
    }

    public void SetClip(BrushBase brush)
    {
        // Sets the canvas fill brush. GetClip returns that fill brush, not a clip region.
        this.GetCanvas().SetFillBrush(brush);
    }

    public BrushBase GetClip()
    {
        return this.GetCanvas().GetFillBrush();
    }

    public void SetColor(TextFontMetrics font)
    {
        // Sets the canvas text font. GetColor returns its font metrics.
        this.GetCanvas().SetTextFont(font);
    }

    public TextFontMetrics GetColor()
    {
        return ((ExtendedCanvas)this.GetCanvas()).GetFontMetrics();
    }

    public void ConcatenateTransform(AffineMatrix2 matrix)
    {
        // Hands the matrix to SetTransformField. Whether it is combined with the current transform
        // depends on the canvas.
        this.GetCanvas().SetTransformField(matrix);
    }

    public void SetCoordinateAbsolute(float deltaWidth, float deltaHeight, bool isInverted)
    {
        this.GetCanvas().ApplyMatrixOrder(deltaWidth, deltaHeight, isInverted);
    }

    public void SetIndex(int value)
    {
        // The int is passed to the canvas as an ARGB colour.
        this.GetCanvas().SetColorArgb(value);
    }

    public void BeginGroup()
    {
        this.GetCanvas().BeginGroup();
    }

    public void EndGroup()
    {
        this.GetCanvas().EndGroup();
    }

    public void SetFlag(bool value)
    {
        this.GetCanvas().SetFlag(value);
    }

    public void ResetClip()
    {
        this.GetCanvas().ResetClip();
    }

    public void SetFillFlag(bool value)
    {
        this.GetCanvas().SetFillFlag(value);
    }

    public bool IsClipping()
    {
        return this.GetCanvas().IsClipping();
    }

    public void SetClipFlag(bool value)
    {
        this.GetCanvas().SetClipFlag(value);
    }

    public void FillPath(bool antiAlias, System.Drawing.Drawing2D.FillMode fillMode)
    {
        this.GetCanvas().FillPath(antiAlias, fillMode);
    }

    public void SetAutoClose(bool value)
    {
        this.GetCanvas().SetAutoClose(value);
    }

    public void ClipPath(bool antiAlias, System.Drawing.Drawing2D.FillMode fillMode)
    {
        this.GetCanvas().ClipPath(antiAlias, fillMode);
    }

    public void ApplyTransform(AffineMatrix2 matrix)
    {
        // Forwards to AppendCanvas with the given matrix.
        this.GetCanvas().AppendCanvas(matrix);
    }

    public void BeginClip()
    {
        // BeginClip calls RestoreCanvas and EndClip calls FlushPath. The pair behaves exactly as
        // those two canvas calls do.
        this.GetCanvas().RestoreCanvas();
    }

    public void EndClip()
    {
        this.GetCanvas().FlushPath();
    }

    public Aspose.Rendering.GarmenixCanvas GetRenderCanvas()
    {
        return this.GetCanvas().GetRenderCanvas();
    }

    public void SetAntialias(bool antiAlias)
    {
        // Antialiasing is set on the canvas's render settings object rather than through a canvas
        // method.
        this.GetCanvas().GetRenderSettings().SetAntialias(antiAlias);
    }

    public void ResetBrush()
    {
        // The brush is replaced by a DefaultTransformSource built with a null argument.
        IBrush brush = new DefaultTransformSource(null);
        this.GetCanvas().SetBrush(brush);
    }

    public void ResetMatrix()
    {
        // ResetState runs first. Then the fill brush and stroke pen are set again from the
        // canvas's initial state, so after this call both hold the initial-state values.
        this.GetCanvas().ResetState();
        this.GetCanvas().SetFillBrush(this.GetCanvas().GetInitialState().FillBrush);
        this.GetCanvas().SetStrokePen(this.GetCanvas().GetInitialState().StrokePen);
    }

    public void DrawBitmap(System.Drawing.Bitmap bitmap)
    {
        this.GetCanvas().DrawBitmap(bitmap);
    }

    public void SetBlendMode(Aspose.Rendering.GarmenixBlendMode mode)
    {
        this.GetCanvas().SetBlendMode(mode);
    }

    public Aspose.Rendering.GarmenixBlendMode GetBlendMode()
    {
        return this.GetCanvas().GetBlendMode();
    }

    public Aspose.Rendering.GarmenixBlendMode GetAlternateBlendMode()
    {
        return this.GetCanvas().GetAlternateBlendMode();
    }

    public void SetMiterLimit(float value)
    {
        this.GetCanvas().SetMiterLimit(value);
    }

    public float GetMiterLimit()
    {
        return this.GetCanvas().GetMiterLimit();
    }

    public void SetFlatness(float value)
    {
        this.GetCanvas().SetFlatness(value);
    }

    public float GetFlatness()
    {
        return this.GetCanvas().GetFlatness();
    }

    public void SetSmoothing(bool value)
    {
        this.GetCanvas().SetSmoothing(value);
    }

    public bool IsSmoothing()
    {
        return this.GetCanvas().IsSmoothing();
    }
}
