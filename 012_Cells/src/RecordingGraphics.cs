/*
 * Records drawing calls as a tree of DrawingGroup and ShapeElement4 nodes instead of rasterizing
 * them. The public Draw*, Fill* and DrawString overloads first reduce their arguments to floats.
 * Most then pass through a private Add* builder, which converts coordinates with ToDeviceLength,
 * snapshots the current transform, attaches a pen style and a cloned brush, and appends the shape
 * to currentGroup. Save and Restore push and pop currentGroup and currentState on two stacks
 * together, so shapes drawn between them land in a nested group. Pens with custom caps are handed
 * to capDrawer. Measuring text and clip bounds rely on a font metrics object that must be set
 * first. Output, bitmaps, images, text layout and clipping are left abstract for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;

using System.Collections;

/// <summary>
/// Implements Canvas so code written against that interface can draw into a recorder. As
/// IDisposable, its Dispose only releases the font metrics object and does not touch the output
/// stream or the recorded groups.
/// </summary>
internal abstract class RecordingGraphics : Canvas, IDisposable
{
	/// <summary>
	/// currentState holds the live transform, clip, rendering origin, smoothing mode and text
	/// rendering hint that the accessors below read and write. Save replaces it with a copy, and
	/// Restore brings back the saved instance.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TransformState currentState;

	/// <summary>
	/// Save pushes stateStack and groupStack together and Restore pops them together, so through
	/// those two methods both stacks always hold the same number of entries.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Stack stateStack;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Stack groupStack;

	/// <summary>
	/// rootGroup is the top of the recorded tree. EnsureRootGroup creates it once and gives it a
	/// scale of 1/coordinateScale on both axes.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DrawingGroup rootGroup;

	/// <summary>
	/// currentGroup receives every recorded shape, note and nested group. It starts as the root's
	/// only child, moves one level down on each Save and moves back up on each Restore.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DrawingGroup currentGroup;

	/// <summary>
	/// pageUnit, pageScale, textContrast and compositingQuality are only stored and returned by
	/// their accessors; nothing in this class applies them to recorded coordinates.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GraphicsUnit pageUnit;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float pageScale;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int textContrast;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected CompositingQuality compositingQuality;

	/// <summary>
	/// surfaceWidth and surfaceHeight come from the public constructor and are only returned by
	/// GetWidth and GetHeight here.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int surfaceWidth;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int surfaceHeight;

	/// <summary>
	/// imageFormat and outputStream are stored by the public constructor and are not read anywhere
	/// in this class.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ImageFormat imageFormat;

	/// <summary>
	/// After the public constructor imageAttributes is never null, because a default RenderOptions5
	/// replaces a null argument.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RenderOptions5 imageAttributes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Stream outputStream;

	/// <summary>
	/// changeObserver is optional. When one is given, the constructor registers this instance with
	/// it as the handler.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	protected ChangeObserver changeObserver;

	/// <summary>
	/// fontMetrics backs every MeasureString overload, MeasureCharacterRanges, GetClipBounds and
	/// Dispose. The constructor does not create it, so SetFontMetrics must run before any of those
	/// calls.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FontMetrics2 fontMetrics;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RenderContext4 renderContext;

	/// <summary>
	/// When recordFillBounds is true, filled pies, ellipses, paths and rectangles also store their
	/// device-space bounds on the shape. Polygons, arcs and pure strokes never store bounds.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool recordFillBounds;

	/// <summary>
	/// initialTransform is the baseline that ResetTransform restores. It is always held as a clone,
	/// so edits to the live transform cannot change it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Matrix initialTransform;

	/// <summary>
	/// coordinateScale is readonly and no shown constructor assigns it, so it stays 1 and the root
	/// group's scale is 1/1.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly int coordinateScale = 1;

	/// <summary>
	/// The 96 DPI defaults only survive the internal constructor; the public constructor overwrites
	/// both axes with the screen DPI.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float dpiX = 96f;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float dpiY = 96f;

	/// <summary>
	/// capDrawer draws every line, arc, curve and path whose pen has a custom start or end cap. It
	/// receives the pen with flat caps plus the extracted caps, and may call back into this
	/// recorder.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected CapBase capDrawer = new ArrowCapDrawer();

	/// <summary>
	/// opacity is read only by CloneBrush, and only brushes of type GradientCapableBrush receive
	/// it. Pens, images and other brushes ignore it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float opacity = 1f;

    [ToggleAttribute(true)]
    public abstract void SaveOutput();

    [ToggleAttribute(true)]
    public abstract Bitmap RenderBitmap();

    public abstract void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit);

    /// <summary>
    /// Every DrawString overload ends here. A width or height of float.PositiveInfinity means that
    /// side of the layout box is unbounded.
    /// </summary>
    protected abstract void DrawStringLayout(string text, Font font, Brush brush, float x, float y, float width, float height, StringFormat format);

    public abstract void FillRegion(Brush brush, Region region);

    /// <summary>
    /// All GraphicsPath and rectangle clips reach SetClipPath, while Region clips reach
    /// SetClipRegion through SetClip(Region, CombineMode).
    /// </summary>
    public abstract void SetClipPath(GraphicsPath path, CombineMode mode);

    [ToggleAttribute(true)]
    public abstract DrawingGroup FinishRecording();

    protected abstract void SetClipRegion(Region region, CombineMode mode);

    /// <summary>
    /// DrawImageRect receives the x, y, width, height DrawImage overloads. The point-only overloads
    /// pass the image's own Width and Height as the size.
    /// </summary>
    protected abstract void DrawImageRect(float x, float y, float width, float height, Image image);

    internal abstract float ConvertUnitLength(float value, float scale);

    /// <summary>
    /// ToDeviceLength is applied to every coordinate, size and translation offset before it is
    /// stored in a shape or in the transform. GetTransform divides by ToDeviceLength(1f) to undo
    /// it.
    /// </summary>
    internal abstract float ToDeviceLength(float value);

    internal abstract float ConvertDistance(float value, float scale);

    internal abstract float ToLogicalLength(float value);

	/// <summary>
	/// Runs only the field initializers: dpi 96, opacity 1 and an ArrowCapDrawer. State, both
	/// stacks, both groups and the options stay null until a subclass sets them.
	/// </summary>
	internal RecordingGraphics()
	{
	}

    /// <summary>
    /// Order matters here: the state exists before its transform is cloned as the baseline, and the
    /// groups exist before the observer is registered.
    /// </summary>
    public RecordingGraphics(int width, int height, ImageFormat format, RenderOptions5 options, Stream stream, ChangeObserver observer, RenderContext4 context)
    {
        // A null options argument is replaced with a fresh default RenderOptions5, so
        // GetImageAttributes never returns null after this constructor.
        if (options == null)
        {
            imageAttributes = new RenderOptions5();
        }
        else
        {
            imageAttributes = options;
        }
        surfaceWidth = width;
        surfaceHeight = height;
        imageFormat = format;
        outputStream = stream;
        changeObserver = observer;
        renderContext = context;
        currentState = new TransformState();
        // The baseline is cloned from the fresh state straight away, so ResetTransform has
        // something to restore even if SetInitialTransform is never called.
        initialTransform = currentState.GetTransform().Clone();
        pageUnit = GraphicsUnit.Pixel;
        pageScale = 1f;
        textContrast = 4;
        compositingQuality = CompositingQuality.Default;
        // Both axes take the same screen DPI value, and pen styles later read only dpiX.
        float dpi = UnitConverter3.GetScreenDpi();
        dpiX = dpi;
        dpiY = dpi;
        stateStack = new Stack();
        groupStack = new Stack();
        // Creates the root group and the first current group before anything can draw, so the Add*
        // builders always have a currentGroup.
        EnsureRootGroup();
        // Registration comes last, so the observer receives an instance whose state, stacks and
        // groups are already in place.
        if (changeObserver != null)
        {
            changeObserver.SetHandler(this);
        }
    }

	public bool GetRecordFillBounds()
	{
		return recordFillBounds;
	}

	public void SetRecordFillBounds(bool value)
	{
		recordFillBounds = value;
	}

    public float GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(float value)
    {
        opacity = value;
    }

	public int GetWidth()
	{
		return surfaceWidth;
	}

	public int GetHeight()
	{
		return surfaceHeight;
	}

	/// <summary>
	/// Does nothing when the root already exists, so repeated calls keep the tree and the current
	/// position. The new root holds exactly one child, which becomes currentGroup.
	/// </summary>
	public void EnsureRootGroup()
	{
		if (rootGroup == null)
		{
			rootGroup = new DrawingGroup();
			Matrix scale = new Matrix();
			// With coordinateScale at 1 this is Scale(1/1, 1/1), an identity scale on the root.
			scale.Scale((float)(1.0 / (double)coordinateScale), (float)(1.0 / (double)coordinateScale));
			rootGroup.SetTransform(scale);
			currentGroup = new DrawingGroup();
			rootGroup.AddChild(currentGroup);
		}
	}

    public FontMetrics2 GetFontMetrics()
    {
        return fontMetrics;
    }

    public void SetFontMetrics(FontMetrics2 metrics)
    {
        fontMetrics = metrics;
    }

	/// <summary>
	/// Records a note inside its own group that carries a snapshot of the current transform. The
	/// bounds are converted with ToDeviceLength, and every backslash in the text becomes a forward
	/// slash, so "a\b" is stored as "a/b".
	/// </summary>
	public void AddNote(RectangleF bounds, string text)
	{
		DrawingGroup group = new DrawingGroup();
		group.SetTransform(currentState.GetTransform().Clone());
		NoteShape note = new NoteShape(new RectangleF(ToDeviceLength(bounds.X), ToDeviceLength(bounds.Y), ToDeviceLength(bounds.Width), ToDeviceLength(bounds.Height)), text.Replace('\\', '/'));
		group.AddChild(note);
		currentGroup.AddChild(group);
	}

	/// <summary>
	/// This recorder cannot erase what it has already recorded, so Clear throws
	/// NotSupportedException.
	/// </summary>
	public void Clear(Color color)
	{
		throw new NotSupportedException();
	}

    /// <summary>
    /// Disposes only the font metrics object. After this call the measuring methods and
    /// GetClipBounds can no longer rely on it.
    /// </summary>
    [ToggleAttribute(true)]
    public void ReleaseResources()
    {
        fontMetrics.Dispose();
    }

    [ToggleAttribute(true)]
    public void Dispose()
    {
        ReleaseResources();
    }

    /// <summary>
    /// The Rectangle, RectangleF and int DrawArc overloads only convert to floats and forward to
    /// the float overload, where the cap check happens.
    /// </summary>
    public void DrawArc(OutlinePen pen, Rectangle rect, float startAngle, float sweepAngle)
    {
        DrawArc(pen, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height, startAngle, sweepAngle);
    }

    public void DrawArc(OutlinePen pen, RectangleF rect, float startAngle, float sweepAngle)
    {
        DrawArc(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
    }

    public void DrawArc(OutlinePen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        DrawArc(pen, (float)x, (float)y, (float)width, (float)height, (float)startAngle, (float)sweepAngle);
    }

    /// <summary>
    /// A pen with a custom start or end cap goes to capDrawer with a flat-capped clone; any other
    /// pen records a single arc shape with no fill.
    /// </summary>
    public void DrawArc(OutlinePen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        if (HasCustomCap(pen))
        {
            CustomCapState caps = ExtractCustomCaps(pen);
            capDrawer.DrawJoinedCaps(this, caps.GetPen(), caps.GetStartCap(), caps.GetEndCap(), x, y, width, height, startAngle, sweepAngle);
        }
        else
        {
            AddArc(pen, null, x, y, width, height, startAngle, sweepAngle);
        }
    }

    /// <summary>
    /// The Bezier, Beziers and DrawClosedCurve overloads throw NotSupportedException and record
    /// nothing. AddBezier below is reachable only from subclasses.
    /// </summary>
    public void DrawBezier(OutlinePen pen, Point pt1, Point pt2, Point pt3, Point pt4)
    {
        throw new NotSupportedException();
    }

    public void DrawBezier(OutlinePen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
    {
        throw new NotSupportedException();
    }

    public void DrawBezier(OutlinePen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
    {
        throw new NotSupportedException();
    }

    public void DrawBeziers(OutlinePen pen, Point[] points)
    {
        throw new NotSupportedException();
    }

    public void DrawBeziers(OutlinePen pen, PointF[] points)
    {
        throw new NotSupportedException();
    }

    public void DrawClosedCurve(OutlinePen pen, Point[] points)
    {
        throw new NotSupportedException();
    }

    public void DrawClosedCurve(OutlinePen pen, PointF[] points)
    {
        throw new NotSupportedException();
    }

    public void DrawClosedCurve(OutlinePen pen, Point[] points, float tension, FillMode fillMode)
    {
        throw new NotSupportedException();
    }

    public void DrawClosedCurve(OutlinePen pen, PointF[] points, float tension, FillMode fillMode)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Without a tension argument the curve uses 0.5, and without an offset it spans the whole
    /// array.
    /// </summary>
    public void DrawCurve(OutlinePen pen, Point[] points)
    {
        DrawCurve(pen, points, 0.5f);
    }

    public void DrawCurve(OutlinePen pen, PointF[] points)
    {
        DrawCurve(pen, points, 0.5f);
    }

    /// <summary>
    /// Drawing the whole array asks for Length - 1 segments from offset 0; for example, 4 points
    /// give 3 segments.
    /// </summary>
    public void DrawCurve(OutlinePen pen, Point[] points, float tension)
    {
        DrawCurve(pen, points, 0, points.Length - 1, tension);
    }

    public void DrawCurve(OutlinePen pen, PointF[] points, float tension)
    {
        DrawCurve(pen, points, 0, points.Length - 1, tension);
    }

    public void DrawCurve(OutlinePen pen, PointF[] points, int offset, int numberOfSegments)
    {
        DrawCurve(pen, points, offset, numberOfSegments, 0.5f);
    }

    /// <summary>
    /// A null or empty array records nothing. Otherwise the Point overload converts each point to a
    /// PointF and forwards, so every curve is built through the PointF path.
    /// </summary>
    public void DrawCurve(OutlinePen pen, Point[] points, int offset, int numberOfSegments, float tension)
    {
        if (points == null || points.Length == 0)
        {
            return;
        }

        PointF[] converted = new PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            converted[i] = default(PointF);
            converted[i].X = points[i].X;
            converted[i].Y = points[i].Y;
        }

        DrawCurve(pen, converted, offset, numberOfSegments, tension);
    }

    /// <summary>
    /// A custom-capped pen sends the points, offset, segment count and tension to capDrawer. Any
    /// other pen builds an open cardinal curve through AddCurve.
    /// </summary>
    public void DrawCurve(OutlinePen pen, PointF[] points, int offset, int numberOfSegments, float tension)
    {
        if (HasCustomCap(pen))
        {
            CustomCapState caps = ExtractCustomCaps(pen);
            capDrawer.DrawPolylineCaps(this, caps.GetPen(), caps.GetStartCap(), caps.GetEndCap(), points, offset, numberOfSegments, tension);
        }
        else
        {
            AddCurve(pen, points, offset, numberOfSegments, tension, false);
        }
    }

    /// <summary>
    /// The DrawEllipse overloads pass the pen with a null brush, so the ellipse is recorded as an
    /// outline only.
    /// </summary>
    public void DrawEllipse(OutlinePen pen, Rectangle rect)
    {
        AddEllipse(pen, null, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void DrawEllipse(OutlinePen pen, RectangleF rect)
    {
        AddEllipse(pen, null, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void DrawEllipse(OutlinePen pen, int x, int y, int width, int height)
    {
        AddEllipse(pen, null, x, y, width, height);
    }

    public void DrawEllipse(OutlinePen pen, float x, float y, float width, float height)
    {
        AddEllipse(pen, null, x, y, width, height);
    }

    /// <summary>
    /// The point-based DrawImage overloads use the image's own Width and Height as the destination
    /// size.
    /// </summary>
    public void DrawImage(Image image, Point point)
    {
        DrawImage(image, point.X, point.Y, image.Width, image.Height);
    }

    public void DrawImage(Image image, PointF point)
    {
        DrawImage(image, point.X, point.Y, (float)image.Width, (float)image.Height);
    }

    public void DrawImage(Image image, Rectangle rect)
    {
        DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void DrawImage(Image image, RectangleF rect)
    {
        DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void DrawImage(Image image, int x, int y)
    {
        DrawImage(image, x, y, image.Width, image.Height);
    }

    public void DrawImage(Image image, float x, float y)
    {
        DrawImage(image, x, y, (float)image.Width, (float)image.Height);
    }

	/// <summary>
	/// The float source values are cut to int by the cast, which truncates toward zero; for
	/// example, 3.9 becomes 3 and -1.5 becomes -1.
	/// </summary>
	public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
	{
		DrawImage(image, destRect, (int)srcX, (int)srcY, (int)srcWidth, (int)srcHeight, srcUnit);
	}

	public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
	{
		DrawImage(image, destRect, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, srcUnit);
	}

	public void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
	{
		// The destination rectangle is truncated the same way before the float source values are
		// forwarded, for example (10.7, 5.2) becomes (10, 5).
		DrawImage(image, new Rectangle((int)destRect.X, (int)destRect.Y, (int)destRect.Width, (int)destRect.Height), srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, srcUnit);
	}

	public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes attributes)
	{
	}

    public void DrawImage(Image image, int x, int y, int width, int height)
    {
        DrawImageRect(x, y, width, height, image);
    }

    public void DrawImage(Image image, float x, float y, float width, float height)
    {
        DrawImageRect(x, y, width, height, image);
    }

    public void DrawLine(OutlinePen pen, Point pt1, Point pt2)
    {
        DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
    }

    public void DrawLine(OutlinePen pen, PointF pt1, PointF pt2)
    {
        DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
    }

    public void DrawLine(OutlinePen pen, int x1, int y1, int x2, int y2)
    {
        DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
    }

    public void DrawLine(OutlinePen pen, float x1, float y1, float x2, float y2)
    {
        if (HasCustomCap(pen))
        {
            CustomCapState caps = ExtractCustomCaps(pen);
            capDrawer.DrawSegmentCaps(this, caps.GetPen(), caps.GetStartCap(), caps.GetEndCap(), x1, y1, x2, y2);
        }
        else
        {
            AddLine(pen, x1, y1, x2, y2);
        }
    }

    /// <summary>
    /// Building one GraphicsPath makes the polyline a single shape, so custom caps go only at its
    /// two ends through DrawPath. The temporary path is disposed as soon as DrawPath returns.
    /// </summary>
    public void DrawLines(OutlinePen pen, Point[] points)
    {
        using (GraphicsPath graphicsPath = new GraphicsPath())
        {
            graphicsPath.AddLines(points);
            DrawPath(pen, graphicsPath);
        }
    }

    public void DrawLines(OutlinePen pen, PointF[] points)
    {
        using (GraphicsPath graphicsPath = new GraphicsPath())
        {
            graphicsPath.AddLines(points);
            DrawPath(pen, graphicsPath);
        }
    }

    /// <summary>
    /// A custom-capped pen sends the whole path to capDrawer; otherwise AddPath records it as one
    /// outlined shape.
    /// </summary>
    public void DrawPath(OutlinePen pen, GraphicsPath path)
    {
        if (HasCustomCap(pen))
        {
            CustomCapState caps = ExtractCustomCaps(pen);
            capDrawer.DrawPathCaps(this, caps.GetPen(), caps.GetStartCap(), caps.GetEndCap(), path);
        }
        else
        {
            AddPath(pen, null, path);
        }
    }

    public void DrawPie(OutlinePen pen, Rectangle rect, float startAngle, float sweepAngle)
    {
        DrawPie(pen, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height, startAngle, sweepAngle);
    }

    public void DrawPie(OutlinePen pen, RectangleF rect, float startAngle, float sweepAngle)
    {
        DrawPie(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
    }

    public void DrawPie(OutlinePen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        DrawPie(pen, (float)x, (float)y, (float)width, (float)height, (float)startAngle, (float)sweepAngle);
    }

    /// <summary>
    /// Pies skip the custom-cap check, so the pen is turned into a style as given.
    /// </summary>
    public void DrawPie(OutlinePen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        AddPie(pen, null, x, y, width, height, startAngle, sweepAngle);
    }

    /// <summary>
    /// A null or empty array records nothing. The points are flattened into x, y pairs, so
    /// (1,2),(3,4) becomes [1,2,3,4]. The Alternate mode has no effect here because AddPolygon sets
    /// the fill mode only when a brush is present.
    /// </summary>
    public void DrawPolygon(OutlinePen pen, Point[] points)
    {
        if (points == null || points.Length == 0)
        {
            return;
        }

        float[] array = new float[points.Length * 2];
        for (int i = 0; i < points.Length; i++)
        {
            array[i * 2] = points[i].X;
            array[i * 2 + 1] = points[i].Y;
        }

        AddPolygon(pen, null, array, FillMode.Alternate);
    }

    public void DrawPolygon(OutlinePen pen, PointF[] points)
    {
        if (points == null || points.Length == 0)
        {
            return;
        }

        float[] array = new float[points.Length * 2];
        for (int i = 0; i < points.Length; i++)
        {
            array[i * 2] = points[i].X;
            array[i * 2 + 1] = points[i].Y;
        }

        AddPolygon(pen, null, array, FillMode.Alternate);
    }

    public void DrawRectangle(OutlinePen pen, Rectangle rect)
    {
        AddRectangle(pen, null, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void DrawRectangle(OutlinePen pen, int x, int y, int width, int height)
    {
        AddRectangle(pen, null, x, y, width, height);
    }

    public void DrawRectangle(OutlinePen pen, float x, float y, float width, float height)
    {
        AddRectangle(pen, null, x, y, width, height);
    }

    /// <summary>
    /// Each rectangle is recorded as its own shape, in array order.
    /// </summary>
    public void DrawRectangles(OutlinePen pen, Rectangle[] rects)
    {
        foreach (Rectangle rect in rects)
        {
            DrawRectangle(pen, rect);
        }
    }

    /// <summary>
    /// There is no DrawRectangle(RectangleF) overload, so each rectangle is split into floats for
    /// the float overload.
    /// </summary>
    public void DrawRectangles(OutlinePen pen, RectangleF[] rects)
    {
        foreach (RectangleF rectangleF in rects)
        {
            DrawRectangle(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
        }
    }

    /// <summary>
    /// Drawing at a point gives an unbounded layout box, with width and height both positive
    /// infinity.
    /// </summary>
    public void DrawString(string text, Font font, Brush brush, PointF point)
    {
        DrawStringLayout(text, font, brush, point.X, point.Y, float.PositiveInfinity, float.PositiveInfinity, null);
    }

    public void DrawString(string text, Font font, Brush brush, RectangleF layout)
    {
        DrawStringLayout(text, font, brush, layout.X, layout.Y, layout.Width, layout.Height, null);
    }

    public void DrawString(string text, Font font, Brush brush, PointF point, StringFormat format)
    {
        DrawStringLayout(text, font, brush, point.X, point.Y, float.PositiveInfinity, float.PositiveInfinity, format);
    }

    public void DrawString(string text, Font font, Brush brush, RectangleF layout, StringFormat format)
    {
        // A zero width or height is turned into infinity, so a layout of (10, 20, 100, 0) wraps at
        // 100 but has no height limit. The overload without a format passes zero through
        // unchanged.
        DrawStringLayout(text, font, brush, layout.X, layout.Y, (!(layout.Width == 0f)) ? layout.Width : float.PositiveInfinity, (!(layout.Height == 0f)) ? layout.Height : float.PositiveInfinity, format);
    }

    public void DrawString(string text, Font font, Brush brush, float x, float y)
    {
        DrawStringLayout(text, font, brush, x, y, float.PositiveInfinity, float.PositiveInfinity, null);
    }

    public void DrawString(string text, Font font, Brush brush, float x, float y, StringFormat format)
    {
        DrawStringLayout(text, font, brush, x, y, float.PositiveInfinity, float.PositiveInfinity, format);
    }

    /// <summary>
    /// Integer layout rectangles are widened to RectangleF and take the matching RectangleF
    /// overload, including its zero-size rule when a format is given.
    /// </summary>
    public void DrawString(string text, Font font, Brush brush, Rectangle layout)
    {
        RectangleF layoutF = new RectangleF(layout.X, layout.Y, layout.Width, layout.Height);
        DrawString(text, font, brush, layoutF);
    }

    public void DrawString(string text, Font font, Brush brush, Rectangle layout, StringFormat format)
    {
        RectangleF layoutF = new RectangleF(layout.X, layout.Y, layout.Width, layout.Height);
        DrawString(text, font, brush, layoutF, format);
    }

    /// <summary>
    /// Clip exclusion, the Fill*ClosedCurve overloads, Flush, GetNearestColor, IntersectClip and
    /// IsVisible all throw NotSupportedException.
    /// </summary>
    public void ExcludeClip(Rectangle rect)
    {
        throw new NotSupportedException();
    }

    public void ExcludeClip(Region region)
    {
        throw new NotSupportedException();
    }

    public void FillClosedCurve(Brush brush, Point[] points)
    {
        throw new NotSupportedException();
    }

    public void FillClosedCurve(Brush brush, PointF[] points)
    {
        throw new NotSupportedException();
    }

    public void FillClosedCurve(Brush brush, Point[] points, FillMode fillMode)
    {
        throw new NotSupportedException();
    }

    public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillMode)
    {
        throw new NotSupportedException();
    }

    public void FillClosedCurve(Brush brush, Point[] points, FillMode fillMode, float tension)
    {
        throw new NotSupportedException();
    }

    public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillMode, float tension)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The Fill overloads pass a null pen, so shapes are recorded with a fill and no outline.
    /// </summary>
    public void FillEllipse(Brush brush, Rectangle rect)
    {
        AddEllipse(null, brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void FillEllipse(Brush brush, RectangleF rect)
    {
        AddEllipse(null, brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void FillEllipse(Brush brush, int x, int y, int width, int height)
    {
        AddEllipse(null, brush, x, y, width, height);
    }

    public void FillEllipse(Brush brush, float x, float y, float width, float height)
    {
        AddEllipse(null, brush, x, y, width, height);
    }

    public void FillPath(Brush brush, GraphicsPath path)
    {
        AddPath(null, brush, path);
    }

    public void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle)
    {
        FillPie(brush, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height, startAngle, sweepAngle);
    }

    public void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        FillPie(brush, (float)x, (float)y, (float)width, (float)height, (float)startAngle, (float)sweepAngle);
    }

    public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        AddPie(null, brush, x, y, width, height, startAngle, sweepAngle);
    }

    /// <summary>
    /// Without a fill mode, polygons fill with FillMode.Alternate.
    /// </summary>
    public void FillPolygon(Brush brush, Point[] points)
    {
        FillPolygon(brush, points, FillMode.Alternate);
    }

    public void FillPolygon(Brush brush, PointF[] points)
    {
        FillPolygon(brush, points, FillMode.Alternate);
    }

    /// <summary>
    /// A null or empty array records nothing. Otherwise the points are flattened into x, y pairs
    /// the same way as in DrawPolygon, and the fill mode is recorded on the shape.
    /// </summary>
    public void FillPolygon(Brush brush, Point[] points, FillMode fillMode)
    {
        if (points == null || points.Length == 0)
        {
            return;
        }

        float[] array = new float[points.Length * 2];
        for (int i = 0; i < points.Length; i++)
        {
            array[i * 2] = points[i].X;
            array[i * 2 + 1] = points[i].Y;
        }

        AddPolygon(null, brush, array, fillMode);
    }

    public void FillPolygon(Brush brush, PointF[] points, FillMode fillMode)
    {
        if (points == null || points.Length == 0)
        {
            return;
        }

        float[] array = new float[points.Length * 2];
        for (int i = 0; i < points.Length; i++)
        {
            array[i * 2] = points[i].X;
            array[i * 2 + 1] = points[i].Y;
        }

        AddPolygon(null, brush, array, fillMode);
    }

    public void FillRectangle(Brush brush, Rectangle rect)
    {
        AddRectangle(null, brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void FillRectangle(Brush brush, RectangleF rect)
    {
        AddRectangle(null, brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void FillRectangle(Brush brush, int x, int y, int width, int height)
    {
        AddRectangle(null, brush, x, y, width, height);
    }

    public void FillRectangle(Brush brush, float x, float y, float width, float height)
    {
        AddRectangle(null, brush, x, y, width, height);
    }

    public void FillRectangles(Brush brush, Rectangle[] rects)
    {
        foreach (Rectangle rect in rects)
        {
            FillRectangle(brush, rect);
        }
    }

    public void FillRectangles(Brush brush, RectangleF[] rects)
    {
        foreach (RectangleF rect in rects)
        {
            FillRectangle(brush, rect);
        }
    }

    public void Flush()
    {
        throw new NotSupportedException();
    }

    public void Flush(FlushIntention intention)
    {
        throw new NotSupportedException();
    }

    public Color GetNearestColor(Color color)
    {
        throw new NotSupportedException();
    }

    public void IntersectClip(Rectangle rect)
    {
        throw new NotSupportedException();
    }

    public void IntersectClip(RectangleF rect)
    {
        throw new NotSupportedException();
    }

    public void IntersectClip(Region region)
    {
        throw new NotSupportedException();
    }

    public bool IsVisible(Point point)
    {
        throw new NotSupportedException();
    }

    public bool IsVisible(PointF point)
    {
        throw new NotSupportedException();
    }

    public bool IsVisible(Rectangle rect)
    {
        throw new NotSupportedException();
    }

    public bool IsVisible(RectangleF rect)
    {
        throw new NotSupportedException();
    }

    public bool IsVisible(int x, int y)
    {
        throw new NotSupportedException();
    }

    public bool IsVisible(float x, float y)
    {
        throw new NotSupportedException();
    }

    public bool IsVisible(int x, int y, int width, int height)
    {
        throw new NotSupportedException();
    }

    public bool IsVisible(float x, float y, float width, float height)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// All text measuring is delegated to fontMetrics with unchanged arguments, so results are in
    /// the units it uses and nothing is converted here.
    /// </summary>
    public Region[] MeasureCharacterRanges(string text, Font font, RectangleF layout, StringFormat format)
    {
        return fontMetrics.MeasureCharacterRanges(text, font, layout, format);
    }

    public SizeF MeasureString(string text, Font font)
    {
        return fontMetrics.MeasureStringSize(text, font);
    }

    public SizeF MeasureString(string text, Font font, SizeF layoutArea)
    {
        return fontMetrics.MeasureStringInBox(text, font, layoutArea);
    }

    public SizeF MeasureString(string text, Font font, int width)
    {
        return fontMetrics.MeasureStringWidth(text, font, width);
    }

    public SizeF MeasureString(string text, Font font, PointF origin, StringFormat format)
    {
        return fontMetrics.MeasureStringAtPoint(text, font, origin, format);
    }

    public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format)
    {
        return fontMetrics.MeasureStringFormatted(text, font, layoutArea, format);
    }

    public SizeF MeasureString(string text, Font font, int width, StringFormat format)
    {
        return fontMetrics.MeasureStringFormattedWidth(text, font, width, format);
    }

    public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format, out int charactersFitted, out int linesFilled)
    {
        return fontMetrics.MeasureStringLines(text, font, layoutArea, format, out charactersFitted, out linesFilled);
    }

	/// <summary>
	/// With no order given, the matrix is prepended, which is also the default of the other
	/// transform helpers here.
	/// </summary>
	public void MultiplyTransform(Matrix matrix)
	{
		MultiplyTransform(matrix, MatrixOrder.Prepend);
	}

	/// <summary>
	/// Only the two translation elements go through ToDeviceLength, because the linear part has no
	/// length unit. For a factor of 2, the matrix [1,0,0,1,5,7] is applied with offsets 10 and 14.
	/// </summary>
	public void MultiplyTransform(Matrix matrix, MatrixOrder order)
	{
		float[] elements = matrix.Elements;
		Matrix scaled = new Matrix(elements[0], elements[1], elements[2], elements[3], ToDeviceLength(elements[4]), ToDeviceLength(elements[5]));
		currentState.GetTransform().Multiply(scaled, order);
	}

    public void ResetClip()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Restores a clone, so later in-place edits to the live transform cannot change the baseline.
    /// </summary>
    public void ResetTransform()
    {
        if (initialTransform != null)
        {
            currentState.SetTransform(initialTransform.Clone());
        }
    }

    /// <summary>
    /// Clones its argument, so changing the caller's matrix afterwards does not move the baseline.
    /// </summary>
    internal void SetInitialTransform(Matrix matrix)
    {
        initialTransform = matrix.Clone();
    }

    /// <summary>
    /// The state argument is ignored, and the call undoes the most recent Save, so Save and Restore
    /// must pair in strict stack order. It throws InvalidOperationException when there is no Save
    /// left to undo.
    /// </summary>
    public void Restore(GraphicsState state)
    {
        if (stateStack.Count == 0 || groupStack.Count == 0)
        {
            throw new InvalidOperationException();
        }

        // The popped state replaces the copy that Save made, which drops every transform, clip and
        // mode change made since that Save.
        currentState = (TransformState)stateStack.Pop();
        currentGroup = (DrawingGroup)groupStack.Pop();
    }

    public void RotateTransform(float angle)
    {
        RotateTransform(angle, MatrixOrder.Prepend);
    }

    public void RotateTransform(float angle, MatrixOrder order)
    {
        currentState.GetTransform().Rotate(angle, order);
    }

    /// <summary>
    /// Nests a new group under currentGroup and makes it current, then pushes the old state and
    /// continues on a copy. This way later drawing and transform changes stay inside the nested
    /// group until Restore.
    /// </summary>
    public GraphicsState Save()
    {
        DrawingGroup group = new DrawingGroup();
        currentGroup.AddChild(group);
        groupStack.Push(currentGroup);
        currentGroup = group;
        stateStack.Push(currentState);
        currentState = currentState.Copy();
        // No GraphicsState token is produced, and callers must not rely on the return value.
        return null;
    }

    /// <summary>
    /// Scale factors are ratios, so unlike translations they are applied without ToDeviceLength.
    /// </summary>
    public void ScaleTransform(float scaleX, float scaleY)
    {
        currentState.GetTransform().Scale(scaleX, scaleY);
    }

    public void ScaleTransform(float scaleX, float scaleY, MatrixOrder order)
    {
        currentState.GetTransform().Scale(scaleX, scaleY, order);
    }

    public void SetClip(GraphicsPath path)
    {
        SetClipPath(path, CombineMode.Replace);
    }

    /// <summary>
    /// Takes the other canvas's clip region and replaces this clip with it through the Region path.
    /// </summary>
    public void SetClip(Canvas canvas)
    {
        SetClip(canvas.GetClip(), CombineMode.Replace);
    }

    public void SetClip(Rectangle rect)
    {
        // A rectangle clip is turned into a one-rectangle GraphicsPath so that it reaches
        // SetClipPath like any other path clip.
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddRectangle(rect);
        SetClipPath(graphicsPath, CombineMode.Replace);
    }

    public void SetClip(RectangleF rect)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddRectangle(rect);
        SetClipPath(graphicsPath, CombineMode.Replace);
    }

    public void SetClip(Canvas canvas, CombineMode mode)
    {
        SetClip(canvas.GetClip(), mode);
    }

    public void SetClip(Rectangle rect, CombineMode mode)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddRectangle(rect);
        SetClipPath(graphicsPath, mode);
    }

    public void SetClip(RectangleF rect, CombineMode mode)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddRectangle(rect);
        SetClipPath(graphicsPath, mode);
    }

    public void SetClip(Region region, CombineMode mode)
    {
        SetClipRegion(region, mode);
    }

    public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] points)
    {
        throw new NotSupportedException();
    }

    public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] points)
    {
        throw new NotSupportedException();
    }

    public void TranslateClip(int dx, int dy)
    {
        throw new NotSupportedException();
    }

    public void TranslateClip(float dx, float dy)
    {
        throw new NotSupportedException();
    }

    public void TranslateTransform(float dx, float dy)
    {
        TranslateTransform(dx, dy, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Offsets are converted with ToDeviceLength so that they match the device-space coordinates of
    /// recorded shapes.
    /// </summary>
    public void TranslateTransform(float dx, float dy, MatrixOrder order)
    {
        currentState.GetTransform().Translate(ToDeviceLength(dx), ToDeviceLength(dy), order);
    }

    public Region GetClip()
    {
        return currentState.GetClip();
    }

    public void SetClip(Region region)
    {
        SetClip(region, CombineMode.Replace);
    }

    /// <summary>
    /// The region's bounds are computed by fontMetrics, so this also needs SetFontMetrics to have
    /// run first.
    /// </summary>
    public RectangleF GetClipBounds()
    {
        return fontMetrics.GetBounds(currentState.GetClip());
    }

    public float GetDpiX()
    {
        return dpiX;
    }

    public float GetDpiY()
    {
        return dpiY;
    }

    public bool IsClipEmpty()
    {
        throw new NotSupportedException();
    }

    public bool IsVisibleClipEmpty()
    {
        throw new NotSupportedException();
    }

    public GraphicsUnit GetPageUnit()
    {
        return pageUnit;
    }

    /// <summary>
    /// Every unit, including Pixel, Point and Display, is stored exactly as given.
    /// </summary>
    public void SetPageUnit(GraphicsUnit unit)
    {
        if (unit == GraphicsUnit.Pixel || unit == GraphicsUnit.Point || unit == GraphicsUnit.Display)
        {
            pageUnit = unit;
        }
        else
        {
            pageUnit = unit;
        }
    }

    public float GetPageScale()
    {
        return pageScale;
    }

    public void SetPageScale(float scale)
    {
        pageScale = scale;
    }

    public Point GetRenderingOrigin()
    {
        return currentState.GetRenderingOrigin();
    }

    public void SetRenderingOrigin(Point origin)
    {
        currentState.SetRenderingOrigin(origin);
    }

    public virtual SmoothingMode GetSmoothingMode()
    {
        return currentState.GetSmoothingMode();
    }

    public virtual void SetSmoothingMode(SmoothingMode mode)
    {
        currentState.SetSmoothingMode(mode);
    }

    public virtual TextRenderingHint GetTextRenderingHint()
    {
        return currentState.GetTextRenderingHint();
    }

    public virtual void SetTextRenderingHint(TextRenderingHint hint)
    {
        currentState.SetTextRenderingHint(hint);
    }

    public Matrix GetTransform()
    {
        float[] elements = currentState.GetTransform().Elements;
        // Divides the translation by ToDeviceLength(1f) to turn it back into caller units. With a
        // linear factor of 2, SetTransform with dx 5 stores 10, and this returns 10 / 2 = 5.
        return new Matrix(elements[0], elements[1], elements[2], elements[3], elements[4] / ToDeviceLength(1f), elements[5] / ToDeviceLength(1f));
    }

    public void SetTransform(Matrix matrix)
    {
        float[] elements = matrix.Elements;
        // Builds a new matrix instead of storing the caller's, and converts only the translation,
        // which mirrors MultiplyTransform.
        currentState.SetTransform(new Matrix(elements[0], elements[1], elements[2], elements[3], ToDeviceLength(elements[4]), ToDeviceLength(elements[5])));
    }

    public RectangleF GetVisibleClipBounds()
    {
        throw new NotSupportedException();
    }

    public CompositingQuality GetCompositingQuality()
    {
        return compositingQuality;
    }

    public void SetCompositingQuality(CompositingQuality quality)
    {
        compositingQuality = quality;
    }

    public int GetTextContrast()
    {
        return textContrast;
    }

    public void SetTextContrast(int contrast)
    {
        textContrast = contrast;
    }

    /// <summary>
    /// Records one arc as a PathCollection holding an ArcShape3. Origin and size are converted, the
    /// angles are passed through unconverted, and the arc is stroked and/or filled depending on
    /// which of pen and brush is non-null.
    /// </summary>
    private void AddArc(OutlinePen pen, Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        ShapeElement4 shape = new ShapeElement4();
        // The clone snapshots the transform at record time, so later in-place Rotate, Scale or
        // Translate calls on the state's matrix do not move shapes that are already recorded.
        shape.SetTransform(currentState.GetTransform().Clone());
        PathCollection path = new PathCollection();
        ArcShape3 arc = new ArcShape3();
        arc.SetOrigin(new PointF(ToDeviceLength(x), ToDeviceLength(y)));
        arc.SetSize(new SizeF(ToDeviceLength(width), ToDeviceLength(height)));
        arc.SetStartAngle(startAngle);
        arc.SetEndAngle(sweepAngle);
        path.AddChild(arc);
        shape.AddChild(path);
        if (pen != null)
        {
            // Pen widths and dashes become a BorderPen using the horizontal DPI only.
            shape.SetStyle(BorderPen.FromPen(pen, GetDpiX()));
        }

        if (brush != null)
        {
            // The brush is cloned so that later changes to the caller's brush do not alter the
            // recorded fill, and CloneBrush applies the current opacity where it can.
            shape.SetFill(CloneBrush(brush));
        }

        currentGroup.AddChild(shape);
    }

    /// <summary>
    /// Builds the same ArcShape3 geometry as AddArc. The only difference here is that fills can
    /// record bounds.
    /// </summary>
    private void AddPie(OutlinePen pen, Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        ShapeElement4 shape = new ShapeElement4();
        shape.SetTransform(currentState.GetTransform().Clone());
        PathCollection path = new PathCollection();
        ArcShape3 arc = new ArcShape3();
        arc.SetOrigin(new PointF(ToDeviceLength(x), ToDeviceLength(y)));
        arc.SetSize(new SizeF(ToDeviceLength(width), ToDeviceLength(height)));
        arc.SetStartAngle(startAngle);
        arc.SetEndAngle(sweepAngle);
        path.AddChild(arc);
        shape.AddChild(path);
        if (pen != null)
        {
            shape.SetStyle(BorderPen.FromPen(pen, GetDpiX()));
        }

        if (brush != null)
        {
            shape.SetFill(CloneBrush(brush));
            if (recordFillBounds)
            {
                // The recorded bounds are the converted bounding rectangle of the whole ellipse,
                // not only the pie slice.
                shape.SetBounds(new RectangleF(ToDeviceLength(x), ToDeviceLength(y), ToDeviceLength(width), ToDeviceLength(height)));
            }
        }

        currentGroup.AddChild(shape);
    }

    private void AddLine(OutlinePen pen, float x1, float y1, float x2, float y2)
    {
        // The line is built from converted endpoints and always gets a pen style, because lines
        // are never filled.
        ShapeElement4 shape = ShapeElement4.CreateLine(new PointF(ToDeviceLength(x1), ToDeviceLength(y1)), new PointF(ToDeviceLength(x2), ToDeviceLength(y2)));
        shape.SetTransform(currentState.GetTransform().Clone());
        shape.SetStyle(BorderPen.FromPen(pen, GetDpiX()));
        currentGroup.AddChild(shape);
    }

    private void AddEllipse(OutlinePen pen, Brush brush, float x, float y, float width, float height)
    {
        // The same converted rectangle defines the ellipse and, when bounds are recorded, its fill
        // bounds.
        RectangleF rectangleF = new RectangleF(ToDeviceLength(x), ToDeviceLength(y), ToDeviceLength(width), ToDeviceLength(height));
        ShapeElement4 shape = ShapeElement4.CreateEllipse(rectangleF);
        shape.SetTransform(currentState.GetTransform().Clone());
        if (pen != null)
        {
            shape.SetStyle(BorderPen.FromPen(pen, GetDpiX()));
        }

        if (brush != null)
        {
            shape.SetFill(CloneBrush(brush));
            if (recordFillBounds)
            {
                shape.SetBounds(rectangleF);
            }
        }

        currentGroup.AddChild(shape);
    }

    private void AddPath(OutlinePen pen, Brush brush, GraphicsPath path)
    {
        // The converter is given this recorder as well as the path, and the shape it returns still
        // gets the transform snapshot, style and fill below.
        ShapeElement4 shape = PathConverter2.ConvertPathWithUnits(path, this);
        shape.SetTransform(currentState.GetTransform().Clone());
        if (pen != null)
        {
            shape.SetStyle(BorderPen.FromPen(pen, GetDpiX()));
        }

        if (brush != null)
        {
            shape.SetFill(CloneBrush(brush));
            if (recordFillBounds)
            {
                // The path's own bounds are in caller units, so each component is converted before
                // it is stored.
                RectangleF bounds = path.GetBounds();
                shape.SetBounds(new RectangleF(ToDeviceLength(bounds.X), ToDeviceLength(bounds.Y), ToDeviceLength(bounds.Width), ToDeviceLength(bounds.Height)));
            }
        }

        currentGroup.AddChild(shape);
    }

    /// <summary>
    /// Converts the coordinate array in place. DrawPolygon and FillPolygon always pass a freshly
    /// built array, so the caller's points are never modified.
    /// </summary>
    private void AddPolygon(OutlinePen pen, Brush brush, float[] coords, FillMode fillMode)
    {
        // Fewer than two values cannot form a single point, so nothing is recorded.
        if (coords == null || coords.Length < 2)
        {
            return;
        }

        for (int i = 0; i < coords.Length; i++)
        {
            coords[i] = ToDeviceLength(coords[i]);
        }

        ShapeElement4 shape = new ShapeElement4();
        shape.SetTransform(currentState.GetTransform().Clone());
        if (pen != null)
        {
            shape.SetStyle(BorderPen.FromPen(pen, GetDpiX()));
        }

        if (brush != null)
        {
            shape.SetFill(CloneBrush(brush));
            // The fill mode is recorded only together with a fill, so a pure outline keeps the
            // shape's default mode.
            shape.SetFillMode(fillMode);
        }

        PathCollection path = new PathCollection();
        // Polygons are always recorded as closed paths, so the last point joins back to the first.
        path.IsClosed = true;
        BezierCurve polygon = new BezierCurve(coords);
        path.AddChild(polygon);
        shape.AddChild(path);
        currentGroup.AddChild(shape);
    }

    /// <summary>
    /// A negative width records nothing. Height is not checked and is passed through as given.
    /// </summary>
    private void AddRectangle(OutlinePen pen, Brush brush, float x, float y, float width, float height)
    {
        if (width < 0f)
        {
            return;
        }

        RectangleF rectangleF = new RectangleF(ToDeviceLength(x), ToDeviceLength(y), ToDeviceLength(width), ToDeviceLength(height));
        ShapeElement4 shape = ShapeElement4.CreateFromRectangle(rectangleF);
        shape.SetTransform(currentState.GetTransform().Clone());
        if (pen != null)
        {
            shape.SetStyle(BorderPen.FromPen(pen, GetDpiX()));
        }

        if (brush != null)
        {
            shape.SetFill(CloneBrush(brush));
            if (recordFillBounds)
            {
                shape.SetBounds(rectangleF);
            }
        }

        currentGroup.AddChild(shape);
    }

    /// <summary>
    /// Pads the selected points into x, y pairs with one extra point before the first and one after
    /// the last, which AddCurveSegments uses as tangent neighbours. An end point is duplicated when
    /// no real neighbour exists.
    /// </summary>
    private void AddCurve(OutlinePen pen, Point[] points, int offset, int numberOfSegments, float tension, bool closed)
    {
        int num = numberOfSegments + 1;
        int num2 = num * 2 + 4;
        float[] array = new float[num2];
        int num3 = offset + num;
        if (num3 == points.Length)
        {
            num3--;
            array[num2 -= 1] = points[num3].Y;
            array[num2 -= 1] = points[num3].X;
        }
        while (num2 > 0 && num3 >= 0)
        {
            array[num2 -= 1] = points[num3].Y;
            array[num2 -= 1] = points[num3].X;
            num3--;
        }

        if (num2 > 0)
        {
            array[1] = points[0].Y;
            array[0] = points[0].X;
        }

        AddCurveSegments(pen, array, tension, closed);
    }

    /// <summary>
    /// Trace for 3 points, offset 0 and 2 segments: the array has 10 slots, offset + 3 equals
    /// Length, so p2 fills slots 8-9. The loop then writes p2, p1 and p0 into slots 7 down to 2,
    /// and slots 0-1 get p0, giving p0,p0,p1,p2,p2. With 5 points and the same segments, slots 8-9
    /// get p3 instead.
    /// </summary>
    private void AddCurve(OutlinePen pen, PointF[] points, int offset, int numberOfSegments, float tension, bool closed)
    {
        int num = numberOfSegments + 1;
        int num2 = num * 2 + 4;
        float[] array = new float[num2];
        int num3 = offset + num;
        // When the range reaches the array end there is no point after the last one, so the last
        // point is written twice as its own tangent neighbour.
        if (num3 == points.Length)
        {
            num3--;
            array[num2 -= 1] = points[num3].Y;
            array[num2 -= 1] = points[num3].X;
        }
        while (num2 > 0 && num3 >= 0)
        {
            array[num2 -= 1] = points[num3].Y;
            array[num2 -= 1] = points[num3].X;
            num3--;
        }

        // If slots are still left, the first array point is used as the leading neighbour. With
        // offset 0 this duplicates p0.
        if (num2 > 0)
        {
            array[1] = points[0].Y;
            array[0] = points[0].X;
        }

        AddCurveSegments(pen, array, tension, closed);
    }

    /// <summary>
    /// Converts padded pairs into cubic Bezier segments. The first and last pairs are only tangent
    /// neighbours, so an array of n values gives (n - 6) / 2 segments; for example, 10 values give
    /// 2. The shape is added to the group before its path is filled, which does not matter because
    /// the path is attached by reference.
    /// </summary>
    protected void AddCurveSegments(OutlinePen pen, float[] coords, float tension, bool closed)
    {
        ShapeElement4 shape = new ShapeElement4();
        shape.SetTransform(currentState.GetTransform().Clone());
        if (pen != null)
        {
            shape.SetStyle(BorderPen.FromPen(pen, GetDpiX()));
        }

        currentGroup.AddChild(shape);
        PathCollection path = new PathCollection();
        path.IsClosed = closed;
        shape.AddChild(path);
        float startX = coords[2];
        float startY = coords[3];
        // Each control point lies tension/3 of the neighbour-to-neighbour vector away from its
        // curve point. With 0.5 that is 1/6, so from p0 = (0,0) with next neighbour (6,0), the
        // first control point is (1,0).
        tension /= 3f;
        float dx = coords[4] - coords[0];
        float dy = coords[5] - coords[1];
        float control1X = coords[2] + tension * dx;
        float control1Y = coords[3] + tension * dy;
        // Each pass ends a segment at the pair i+2 and sets the outgoing control point of that
        // same pair for the next segment, so consecutive segments share a tangent direction.
        for (int i = 2; i < coords.Length - 4; i += 2)
        {
            dx = coords[i + 4] - coords[i];
            dy = coords[i + 5] - coords[i + 1];
            float control2X = coords[i + 2] - tension * dx;
            float control2Y = coords[i + 3] - tension * dy;
            PointQuad quad = default(PointQuad);
            // Segment points are converted only here, so the tangent maths above runs in caller
            // units.
            quad.TopLeft = new PointF(ToDeviceLength(startX), ToDeviceLength(startY));
            quad.TopRight = new PointF(ToDeviceLength(control1X), ToDeviceLength(control1Y));
            quad.BottomLeft = new PointF(ToDeviceLength(control2X), ToDeviceLength(control2Y));
            quad.BottomRight = new PointF(ToDeviceLength(coords[i + 2]), ToDeviceLength(coords[i + 3]));
            BezierSegment segment = new BezierSegment(quad);
            path.AddChild(segment);
            startX = coords[i + 2];
            startY = coords[i + 3];
            control1X = coords[i + 2] + tension * dx;
            control1Y = coords[i + 3] + tension * dy;
        }
    }

    /// <summary>
    /// Records one open cubic Bezier from four converted points, stroked when a pen is given. No
    /// overload in this class calls it.
    /// </summary>
    protected void AddBezier(OutlinePen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
    {
        ShapeElement4 shape = new ShapeElement4();
        shape.SetTransform(currentState.GetTransform().Clone());
        if (pen != null)
        {
            shape.SetStyle(BorderPen.FromPen(pen, GetDpiX()));
        }

        currentGroup.AddChild(shape);
        PathCollection path = new PathCollection();
        path.IsClosed = false;
        shape.AddChild(path);
        PointQuad quad = default(PointQuad);
        quad.TopLeft = new PointF(ToDeviceLength(x1), ToDeviceLength(y1));
        quad.TopRight = new PointF(ToDeviceLength(x2), ToDeviceLength(y2));
        quad.BottomLeft = new PointF(ToDeviceLength(x3), ToDeviceLength(y3));
        quad.BottomRight = new PointF(ToDeviceLength(x4), ToDeviceLength(y4));
        BezierSegment segment = new BezierSegment(quad);
        path.AddChild(segment);
    }

    /// <summary>
    /// A custom cap at either end is enough to send the whole stroke to capDrawer.
    /// </summary>
    private bool HasCustomCap(OutlinePen pen)
    {
        return pen.GetEndCap() == LineCap.Custom || pen.GetStartCap() == LineCap.Custom;
    }

    /// <summary>
    /// Takes the custom caps from the given pen and sets them to Flat on a clone of that pen.
    /// The clone therefore draws the stroke body without caps, and the cap drawer adds
    /// the caps separately. The caller's pen keeps its caps afterwards.
    /// </summary>
    private CustomCapState ExtractCustomCaps(OutlinePen pen)
    {
        CustomCapState state = new CustomCapState();
        OutlinePen copy = (OutlinePen)pen.Clone();
        if (pen.GetEndCap() == LineCap.Custom)
        {
            state.SetEndCap(pen.GetCustomEndCap());
            copy.SetEndCap(LineCap.Flat);
        }

        if (pen.GetStartCap() == LineCap.Custom)
        {
            state.SetStartCap(pen.GetCustomStartCap());
            copy.SetStartCap(LineCap.Flat);
        }

        state.SetPen(copy);
        return state;
    }

    /// <summary>
    /// Returns a clone of the caller's brush. Only GradientCapableBrush clones receive the current
    /// opacity, and LinearGradientBrush clones get their own copies of the colour and position
    /// arrays.
    /// </summary>
    protected Brush CloneBrush(Brush source)
    {
        Brush brush = (Brush)source.Clone();
        // GradientCapableBrush is tested first, so a brush matching it never reaches the
        // gradient-copy branch.
        if (source is GradientCapableBrush)
        {
            ((GradientCapableBrush)brush).SetOpacity(opacity);
        }
        else if (source is LinearGradientBrush)
        {
            // When the source has an interpolation blend, new arrays are built from its colours
            // and positions and set on the clone, so later edits to the caller's blend cannot
            // reach the recorded fill.
            ColorBlend interpolationColors = ((LinearGradientBrush)source).InterpolationColors;
            if (interpolationColors != null)
            {
                ColorBlend colorBlend2 = new ColorBlend();
                colorBlend2.Colors = (Color[])interpolationColors.Colors.Clone();
                colorBlend2.Positions = (float[])interpolationColors.Positions.Clone();
                ((LinearGradientBrush)brush).InterpolationColors = colorBlend2;
            }
        }

        return brush;
    }

    /// <summary>
    /// SetAntiAliasing and SetTextAntiAliasing do nothing here. They are virtual, so subclasses can
    /// override them.
    /// </summary>
    public virtual void SetAntiAliasing(SmoothingMode mode, bool enabled)
    {
    }

    public virtual void SetTextAntiAliasing(TextRenderingHint hint, bool enabled)
    {
    }

    /// <summary>
    /// Returns the options held since construction. After the public constructor this is never
    /// null.
    /// </summary>
    public RenderOptions5 GetImageAttributes()
    {
        return imageAttributes;
    }
}
