/*
 * Draws shapes, text and images onto a RasterImage3 through a DrawingContext2, keeping per-state
 * settings (pen, alignment, clip, transform extents, units, quality) on a chain of ViewportNode
 * objects whose newest member is currentNode. GetGraphicsState and MeasureLayout push a child node
 * and return the parent's id as a token; RestoreState and ApplyLayout walk back up to that id and
 * make the parent current again. Shape calls build a PathGeometry2 or rectangle and funnel into
 * DrawGeometry or DrawBox, which build a TextLayout3 from the pen or brush plus node settings,
 * swap in the static root and clip matrices, intersect the context style with the node clip, draw,
 * and restore. Image calls turn a destination rectangle or point triple into an AffineMatrix3 and
 * meet in one DrawImageCore, while text goes through ShapeRenderMapper into DrawTextCore. The node
 * clip is held in device space: SetClip maps regions forward through GetWorldTransform and
 * GetWorldClip maps them back through its inverse.
 */
using System;

/// <summary>
/// Allows encapsulation of a drawing surface.
/// </summary>
internal sealed class DrawingSurface2 : IGraphicsContext2, IDisposable
{
	/// <summary>
	/// Transform applied to the clip of the rendering context while drawing.
	/// </summary>
	private static readonly AffineMatrix3 ClipScaleTransform;

	/// <summary>
	/// Transform applied to the root of the rendering context while drawing.
	/// </summary>
	private static readonly AffineMatrix3 RootScaleTransform;

	/// <summary>
	/// Target raster image.
	/// </summary>
	private readonly RasterImage3 image;

	/// <summary>
	/// Rendering context the surface draws into.
	/// </summary>
	private readonly DrawingContext2 context;

	/// <summary>
	/// Current state node.
	/// </summary>
	private ViewportNode currentNode;

	/// <summary>
	/// True only while MultiplyTransform is drawing a region; CreateBrushLayout reads it to disable
	/// layouts whose flags come out as ColorMode4.Stroke. MultiplyTransform resets it in a finally
	/// block, so an exception during the fill cannot leave it set.
	/// </summary>
	private bool isFillingRegion;

	/// <summary>
	/// Horizontal resolution copied from the image once in the constructor and exposed through
	/// GetOpacity; all horizontal unit conversions in this class pass this value to
	/// TextFont.ConvertToPixels.
	/// </summary>
	private float dpiX;

	/// <summary>
	/// Vertical resolution copied from the image once and exposed through GetScale; MeasureString
	/// also uses it to convert both measured axes back from points.
	/// </summary>
	private float dpiY;

	/// <summary>
	/// Builds the two shared matrices once per process, passing 0.49 on both axes to cdmk for the
	/// clip matrix and 0.5 for the root matrix; DrawGeometry and DrawBox hand these same instances
	/// to the context for the length of one draw and then put the context's previous matrices back.
	/// </summary>
	static DrawingSurface2()
	{
		ClipScaleTransform = new AffineMatrix3();
		ClipScaleTransform.cdmk(0.49f, 0.49f);
		RootScaleTransform = new AffineMatrix3();
		RootScaleTransform.cdmk(0.5f, 0.5f);
	}

	/// <summary>
	/// Creates a new instance of this class.
	/// </summary>
	/// <param name="image">The target image.</param>
	/// <param name="context">The rendering context.</param>
	public DrawingSurface2(RasterImage3 image, DrawingContext2 context)
	{
		// The resolution is sampled here only; later DPI changes on the image reach DrawString,
		// MeasureString and MeasureCharacterRanges, which read image.GetDpiY directly, but not the
		// cached dpiX and dpiY used by transforms and image scaling.
		this.image = image;
		this.context = context;
		this.context.SetEnabled(true);
		this.isFillingRegion = false;
		this.SetDpiX(this.image.GetDpiX());
		this.SetDpiY(this.image.GetDpiY());
		// The first node has no parent, which is what stops the upward walks in RestoreState and
		// ApplyLayout.
		this.currentNode = new ViewportNode();
	}

	/// <summary>
	/// The accessors down to SetColorMatrix map onto differently named members of currentNode and
	/// read it at call time, so a value set after GetGraphicsState or MeasureLayout lives on the
	/// child node and is dropped again when that state is restored.
	/// </summary>
	public Brush7 GetPen()
	{
		return this.currentNode.GetMode();
	}

	public void SetPen(Brush7 value)
	{
		this.currentNode.SetMode(value);
	}

	public AlignmentKind GetBrush()
	{
		return this.currentNode.GetAlignment();
	}

	public void SetBrush(AlignmentKind value)
	{
		this.currentNode.SetAlignment(value);
	}

	/// <summary>
	/// Returns a copy of the clip mapped back into world coordinates by GetWorldClip, so callers
	/// can change it without touching the node's stored clip.
	/// </summary>
	public StoreHandle GetClipArea()
	{
		return this.GetWorldClip();
	}

	/// <summary>
	/// Goes through SetClip in Replace mode, so the region is first mapped into device space by
	/// ToDeviceClip and then replaces the whole node clip.
	/// </summary>
	public void SetTransform(StoreHandle region)
	{
		this.SetClip(region, Brushes.Replace);
	}

	/// <summary>
	/// Works on a world-space copy of the clip and asks it for its bounds through Find, handing
	/// over a RenderBridge built around this surface.
	/// </summary>
	public FloatRect GetClip()
	{
		StoreHandle clip = this.GetWorldClip();
		return clip.Find(new RenderBridge(this));
	}

	/// <summary>
	/// Tests a fresh world-space copy of the clip by calling bzpd on its native region; the node's
	/// own clip is not touched.
	/// </summary>
	public bool IsClipEmpty()
	{
		return this.GetClipArea().GetNative().bzpd();
	}

	/// <summary>
	/// Both rectangles come from bzpc and are in device space: the node clip is stored there by
	/// SetClip, and the context style is the context's own region. For example a node clip of
	/// 0,0,100,100 and a style of 50,50,200,200 intersect to 50,50,50,50.
	/// </summary>
	public FloatRect GetClipBounds()
	{
		FloatRect clip = GeometryConverters2.ToFloatRect(this.currentNode.GetMatrix().GetNative().bzpc());
		FloatRect bounds = GeometryConverters2.ToFloatRect(this.context.GetStyle().bzpc());
		bounds.Intersect(clip);
		return bounds;
	}

	/// <summary>
	/// Reports whether the device-space clip bounds from GetClipBounds have positive area; with the
	/// example clip above it returns true, and after an empty intersection it returns false.
	/// </summary>
	public bool IsAntiAlias()
	{
		return this.GetClipBounds().HasPositiveArea();
	}

	/// <summary>
	/// Returns the cached horizontal DPI, which is what GetWorldTransform, GetImageScale and
	/// MeasureLayout pass as the horizontal resolution.
	/// </summary>
	public float GetOpacity()
	{
		return this.dpiX;
	}

	private void SetDpiX(float value)
	{
		this.dpiX = value;
	}

	/// <summary>
	/// Returns the cached vertical DPI, used the same way for vertical conversions.
	/// </summary>
	public float GetScale()
	{
		return this.dpiY;
	}

	private void SetDpiY(float value)
	{
		this.dpiY = value;
	}

	public Clip GetFont()
	{
		return this.currentNode.GetVisibility();
	}

	public void SetFont(Clip value)
	{
		this.currentNode.SetVisibility(value);
	}

	/// <summary>
	/// The node's scale, used as an extra multiplier in GetWorldTransform, GetTextTransform,
	/// MeasureLayout and GetImageScale whenever the unit is not UnitKind.Display.
	/// </summary>
	public float GetLineWidth()
	{
		return this.currentNode.GetScale();
	}

	public void SetLineWidth(float value)
	{
		this.currentNode.SetScale(value);
	}

	/// <summary>
	/// This UnitKind decides whether transforms include a unit-to-pixel factor: UnitKind.Display
	/// skips it in GetWorldTransform and GetImageScale.
	/// </summary>
	public UnitKind GetStringFormat()
	{
		return this.currentNode.GetDisplayMode();
	}

	public void SetStringFormat(UnitKind value)
	{
		this.currentNode.SetDisplayMode(value);
	}

	/// <summary>
	/// HintMode.Half and HintMode.HighQuality make DrawGeometry and DrawBox pass -0.5 on both axes
	/// to cdms on the world transform before drawing.
	/// </summary>
	public HintMode GetIcon()
	{
		return this.currentNode.GetLengthUnit();
	}

	public void SetIcon(HintMode value)
	{
		this.currentNode.SetLengthUnit(value);
	}

	public IntPoint GetOrigin()
	{
		return this.currentNode.GetShadeMode();
	}

	public void SetOrigin(IntPoint value)
	{
		this.currentNode.SetShadeMode(value);
	}

	/// <summary>
	/// Read by CreatePenLayout and CreateBrushLayout through ShapeRenderMapper.ApplyFillMode;
	/// ApplyMatrix and MultiplyTransform change it temporarily and restore it.
	/// </summary>
	public Image2 GetImage()
	{
		return this.currentNode.GetRenderQuality();
	}

	public void SetImage(Image2 value)
	{
		this.currentNode.SetRenderQuality(value);
	}

	public int GetQuality()
	{
		return this.currentNode.GetPriority();
	}

	public void SetQuality(int value)
	{
		this.currentNode.SetPriority(value);
	}

	/// <summary>
	/// Passed to ShapeRenderMapper.ApplyClipMode when building layouts for DrawString and
	/// MeasureCharacterRanges.
	/// </summary>
	public ColorMatrix3 GetColorMatrix()
	{
		return this.currentNode.GetLayer();
	}

	public void SetColorMatrix(ColorMatrix3 value)
	{
		this.currentNode.SetLayer(value);
	}

	/// <summary>
	/// Converts the node extents into a new AffineMatrix8, so the caller gets a separate object;
	/// SetRegion writes back into the existing extents object in place.
	/// </summary>
	public AffineMatrix8 GetRegion()
	{
		AffineMatrix8 matrix = new AffineMatrix8();
		GeometryConverter.Convert(this.currentNode.GetExtents(), matrix);
		return matrix;
	}

	public void SetRegion(AffineMatrix8 matrix)
	{
		GeometryConverter.Convert(matrix, this.currentNode.GetExtents());
	}

	public void DrawCurve(IntPoint upperLeftSource, IntPoint upperLeftDestination, PixelPoint blockRegionSize)
	{
		// Unpacks both points and uses ExtraOptions.SourceCopy as the default option.
		this.DrawCurve(upperLeftSource.GetX(), upperLeftSource.GetY(), upperLeftDestination.GetX(), upperLeftDestination.GetY(), blockRegionSize, ExtraOptions.SourceCopy);
	}

	public void DrawCurve(int sourceX, int sourceY, int destinationX, int destinationY, PixelPoint blockRegionSize, ExtraOptions options)
	{
		ErrorReporter.emex(ResourceStrings2.GetString(-923576541));
	}

	public void DrawCurve(IntPoint upperLeftSource, IntPoint upperLeftDestination, PixelPoint blockRegionSize, ExtraOptions options)
	{
		this.DrawCurve(upperLeftSource.GetX(), upperLeftSource.GetY(), upperLeftDestination.GetX(), upperLeftDestination.GetY(), blockRegionSize, options);
	}

	/// <summary>
	/// Releases occupied resources.
	/// </summary>
	public void Dispose()
	{
	}

	/// <summary>
	/// Fills the whole image rectangle 0,0,width,height with a solid PathAdapter. It clears the
	/// extents with a default AffineMatrix8, uses Image2.Default and AlignmentKind.SourceCopy, then
	/// puts the three saved values back in the same order they were taken. Only the extents are
	/// cleared: GetWorldTransform still applies the node's dimensions, unit factor, center and
	/// limits, and DrawBox still intersects with the node clip.
	/// </summary>
	public void ApplyMatrix(Color2 color)
	{
		AffineMatrix8 savedRegion = this.GetRegion();
		Image2 savedImage = this.GetImage();
		AlignmentKind savedBrush = this.GetBrush();
		this.SetRegion(new AffineMatrix8());
		this.SetImage(Image2.Default);
		this.SetBrush(AlignmentKind.SourceCopy);
		this.FillRect(new PathAdapter(color), new FloatRect(0f, 0f, (float)this.image.GetWidth(), (float)this.image.GetHeight()));
		this.SetRegion(savedRegion);
		this.SetImage(savedImage);
		this.SetBrush(savedBrush);
	}

	/// <summary>
	/// Unpacks the rectangle into position and size for the overload below.
	/// </summary>
	public void DrawRectangle(Pen4 pen, FloatRect rect, float startAngle, float sweepAngle)
	{
		this.DrawRectangle(pen, rect.GetX(), rect.GetY(), rect.GetWidth(), rect.GetHeight(), startAngle, sweepAngle);
	}

	public void DrawRectangle(Pen4 pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		PathGeometry2 path = new PathGeometry2();
		// FloatRect2 takes left, top, right, bottom, so x 10, y 20, width 30, height 40 becomes
		// 10,20,40,60.
		FloatRect2 rect = new FloatRect2(x, y, x + width, y + height);
		// blxu receives the bounds, both angles and the flags true and false; the resulting path
		// is stroked with the pen layout.
		path.blxu(rect, startAngle, sweepAngle, true, false);
		this.DrawGeometry(path, pen);
	}

	public void DrawBezier(Pen4 pen, Offset2D pt1, Offset2D pt2, Offset2D pt3, Offset2D pt4)
	{
		this.DrawBezier(pen, pt1.GetX(), pt1.GetY(), pt2.GetX(), pt2.GetY(), pt3.GetX(), pt3.GetY(), pt4.GetX(), pt4.GetY());
	}

	/// <summary>
	/// Builds one cubic segment: blxj sets the start and blxm receives the two control points and
	/// the end point.
	/// </summary>
	public void DrawBezier(Pen4 pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
	{
		if (pen == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572092));
		}

		PathGeometry2 path = new PathGeometry2();
		path.blxj(x1, y1);
		path.blxm(x2, y2, x3, y3, x4, y4);
		this.DrawGeometry(path, pen);
	}

	/// <summary>
	/// A null array or an empty array throws, while one to three points draw nothing. Each segment
	/// is a separate path whose end point becomes the next start.
	/// </summary>
	public void DrawBeziers(Pen4 pen, Offset2D[] points)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572087));
		}

		if (points.Length == 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923578190));
		}

		if (points.Length < 4)
		{
			return;
		}

		Offset2D start = points[0];
		// Seven points draw segments 0-1-2-3 and 3-4-5-6, then i reaches 7 and the loop ends. Five
		// points draw 0-1-2-3, then at i 4 the end index 6 is past the array and the exception
		// comes after the first segment has already been drawn.
		for (int i = 1; i < points.Length; i += 3)
		{
			int end = i + 2;
			if (end >= points.Length)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-923578190));
			}

			this.DrawBezier(pen, start.GetX(), start.GetY(), points[i].GetX(), points[i].GetY(), points[i + 1].GetX(), points[i + 1].GetY(), points[end].GetX(), points[end].GetY());
			start = points[end];
		}
	}

	/// <summary>
	/// Returns before any conversion when fewer than four points are given, so an empty IntPoint
	/// array draws nothing here while an empty Offset2D array throws in the overload above.
	/// </summary>
	public void DrawBeziers(Pen4 pen, IntPoint[] points)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572066));
		}

		if (points.Length < 4)
		{
			return;
		}

		Offset2D[] converted = new Offset2D[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			converted[i] = (Offset2D)points[i];
		}

		this.DrawBeziers(pen, converted);
	}

	/// <summary>
	/// Smooths the points into a closed curve with the given tension and strokes it; the path's
	/// fill mode is not set here.
	/// </summary>
	public void DrawCurves(Pen4 pen, Offset2D[] points, float tension, PolygonFillMode fillMode)
	{
		Vector22[] vectors = GeometryConverters2.ToFloatPointArray(points);
		PathGeometry2 path = new PathGeometry2();
		CurveSmoother.SmoothClosedCurve(path, vectors, tension);
		this.DrawGeometry(path, pen);
	}

	/// <summary>
	/// Same closed curve with a tension of 0.5.
	/// </summary>
	public void DrawCurves(Pen4 pen, Offset2D[] points)
	{
		Vector22[] vectors = GeometryConverters2.ToFloatPointArray(points);
		PathGeometry2 path = new PathGeometry2();
		CurveSmoother.SmoothClosedCurve(path, vectors, 0.5f);
		this.DrawGeometry(path, pen);
	}

	/// <summary>
	/// Converts each IntPoint to Offset2D and forwards with the same tension.
	/// </summary>
	public void DrawCurves(Pen4 pen, IntPoint[] points, float tension, PolygonFillMode fillMode)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572125));
		}

		Offset2D[] converted = new Offset2D[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			converted[i] = (Offset2D)points[i];
		}

		this.DrawCurves(pen, converted, tension, fillMode);
	}

	public void DrawCurves(Pen4 pen, IntPoint[] points)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572120));
		}

		Offset2D[] converted = new Offset2D[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			converted[i] = (Offset2D)points[i];
		}

		this.DrawCurves(pen, converted);
	}

	/// <summary>
	/// The DrawPolygon overloads without offsets reach the tension overload at the end of this
	/// group, which smooths an open curve through all points with CurveSmoother.SmoothCurve; 0.5 is
	/// the default tension.
	/// </summary>
	public void DrawPolygon(Pen4 pen, Offset2D[] points)
	{
		this.DrawPolygon(pen, points, 0.5f);
	}

	public void DrawPolygon(Pen4 pen, IntPoint[] points)
	{
		this.DrawPolygon(pen, points, 0.5f);
	}

	/// <summary>
	/// There is no null check here, so a null array fails at points.Length with a
	/// NullReferenceException rather than ArgumentNullException.
	/// </summary>
	public void DrawPolygon(Pen4 pen, IntPoint[] points, float tension)
	{
		Offset2D[] converted = new Offset2D[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			converted[i] = (Offset2D)points[i];
		}

		this.DrawPolygon(pen, converted, tension);
	}

	public void DrawPolygon(Pen4 pen, Offset2D[] points, int offset, int numberOfSegments)
	{
		this.DrawPolygon(pen, points, offset, numberOfSegments, 0.5f);
	}

	public void DrawPolygon(Pen4 pen, Offset2D[] points, int offset, int numberOfSegments, float tension)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572099));
		}

		// The range check is strict: with five points, offset 1 and three segments pass because 4
		// is less than 5, while four segments fail because 5 is not.
		if (points.Length < 2 || offset < 0 || numberOfSegments <= 0 || offset + numberOfSegments >= points.Length)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923578190));
		}

		Vector22[] vectors = GeometryConverters2.ToFloatPointArray(points);
		PathGeometry2 path = new PathGeometry2();
		CurveSmoother.SmoothCurve(path, vectors, offset, numberOfSegments, tension);
		this.DrawGeometry(path, pen);
	}

	public void DrawPolygon(Pen4 pen, IntPoint[] points, int offset, int numberOfSegments, float tension)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572158));
		}

		Offset2D[] converted = new Offset2D[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			converted[i] = (Offset2D)points[i];
		}

		this.DrawPolygon(pen, converted, offset, numberOfSegments, tension);
	}

	public void DrawPolygon(Pen4 pen, Offset2D[] points, float tension)
	{
		Vector22[] vectors = GeometryConverters2.ToFloatPointArray(points);
		PathGeometry2 path = new PathGeometry2();
		CurveSmoother.SmoothCurve(path, vectors, tension);
		this.DrawGeometry(path, pen);
	}

	/// <summary>
	/// Builds the path with blxr from the rectangle converted by ToIntRect and strokes it with the
	/// pen layout through DrawGeometry.
	/// </summary>
	public void FillRectangle(Pen4 pen, FloatRect rect)
	{
		PathGeometry2 path = new PathGeometry2();
		path.blxr(GeometryConverters2.ToIntRect(rect));
		this.DrawGeometry(path, pen);
	}

	public void FillRectangle(Pen4 pen, float x, float y, float width, float height)
	{
		this.FillRectangle(pen, new FloatRect(x, y, width, height));
	}

	/// <summary>
	/// CreateReader's result is cast to Canvas2, so a reader of another type throws
	/// InvalidCastException before anything is drawn.
	/// </summary>
	public void DrawBitmap(DataBuffer2 bitmap, int x, int y)
	{
		if (bitmap == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572137));
		}

		this.DrawImage((Canvas2)bitmap.CreateReader(), x, y);
	}

	public void DrawBitmap(DataBuffer2 bitmap, IntRectangle rect)
	{
		if (bitmap == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572132));
		}

		this.DrawImage((Canvas2)bitmap.CreateReader(), rect);
	}

	/// <summary>
	/// Forwards to DrawImageUnscaled, which uses only the rectangle's left and top and ignores its
	/// size.
	/// </summary>
	public void DrawBitmapScaled(DataBuffer2 bitmap, IntRectangle rect)
	{
		if (bitmap == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572191));
		}

		this.DrawImageUnscaled((Canvas2)bitmap.CreateReader(), rect);
	}

	public void DrawImage(Canvas2 image, int x, int y)
	{
		this.DrawImage(image, (float)x, (float)y);
	}

	/// <summary>
	/// Draws the whole image at x, y. The per-axis scale from GetImageScale goes to cdml and the
	/// position to cdms. For example, with UnitKind.Display, a 96 DPI surface and a 192 DPI image,
	/// both scales are 0.5, so a 200 by 100 pixel image covers 100 by 50.
	/// </summary>
	public void DrawImage(Canvas2 image, float x, float y)
	{
		RasterCodec2 codec = TiffImageResolver.ResolveRootImage(image);
		AffineMatrix3 transform = new AffineMatrix3();
		float scaleX, scaleY;
		this.GetImageScale(image.GetDpiX(), image.GetDpiY(), out scaleX, out scaleY);
		transform.cdml(scaleX, scaleY);
		transform.cdms(x, y);
		// The source rectangle comes from the resolved codec's size, not from the Canvas2's own
		// width and height.
		FloatRect2 source = new FloatRect2(0f, 0f, codec.GetWidth(), codec.GetHeight());
		this.DrawImageCore(image, (GraphicsState2)null, source, transform);
	}

	public void DrawImage(Canvas2 image, IntPoint point)
	{
		this.DrawImage(image, (float)point.GetX(), (float)point.GetY());
	}

	public void DrawImage(Canvas2 image, IntPoint[] destPoints)
	{
		if (destPoints == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572170));
		}

		Offset2D[] converted = new Offset2D[destPoints.Length];
		for (int i = 0; i < destPoints.Length; i++)
		{
			converted[i] = (Offset2D)destPoints[i];
		}

		this.DrawImage(image, converted);
	}

	public void DrawImage(Canvas2 image, Offset2D point)
	{
		this.DrawImage(image, point.GetX(), point.GetY());
	}

	public void DrawImage(Canvas2 image, Offset2D[] destPoints)
	{
		if (destPoints == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572165));
		}

		// Takes the source from the image's full size in pixels; DrawImageCore then needs at least
		// three destination points.
		FloatRect source = new FloatRect(0f, 0f, (float)image.GetWidth(), (float)image.GetHeight());
		this.DrawImage(image, destPoints, source, UnitKind.Pixel);
	}

	public void DrawImage(Canvas2 image, int x, int y, int width, int height)
	{
		this.DrawImage(image, (float)x, (float)y, (float)width, (float)height);
	}

	public void DrawImage(Canvas2 image, IntRectangle rect)
	{
		this.DrawImage(image, (float)rect.GetLeft(), (float)rect.GetTop(), (float)rect.GetWidth(), (float)rect.GetHeight());
	}

	public void DrawImage(Canvas2 image, FloatRect rect)
	{
		this.DrawImage(image, rect.GetX(), rect.GetY(), rect.GetWidth(), rect.GetHeight());
	}

	/// <summary>
	/// A MetafileImage is given the requested size, truncated to integers so 10.9 becomes 10, for
	/// the length of the draw, and its state is set back to null afterwards.
	/// </summary>
	public void DrawImage(Canvas2 image, float x, float y, float width, float height)
	{
		MetafileImage metafile = image as MetafileImage;
		if (metafile != null)
		{
			metafile.SetState(new PixelPoint((int)width, (int)height));
		}

		FloatRect source = new FloatRect(0f, 0f, (float)image.GetWidth(), (float)image.GetHeight());
		FloatRect destination = new FloatRect(x, y, width, height);
		this.DrawImage(image, destination, source, UnitKind.Pixel);
		if (metafile != null)
		{
			metafile.SetState(null);
		}
	}

	public void DrawImage(Canvas2 image, int x, int y, IntRectangle srcRect, UnitKind srcUnit)
	{
		this.DrawImage(image, (float)x, (float)y, (FloatRect)srcRect, srcUnit);
	}

	public void DrawImage(Canvas2 image, float x, float y, FloatRect srcRect, UnitKind srcUnit)
	{
		// The destination takes the source rectangle's size, so the chosen part of the image is
		// drawn at a scale of one at x, y.
		FloatRect destination = new FloatRect(x, y, srcRect.GetWidth(), srcRect.GetHeight());
		this.DrawImage(image, destination, srcRect, srcUnit);
	}

	public void DrawImage(Canvas2 image, Offset2D[] destPoints, FloatRect srcRect, UnitKind srcUnit)
	{
		this.DrawImageCore(image, (GraphicsState2)null, destPoints, srcRect, srcUnit);
	}

	public void DrawImage(Canvas2 image, IntPoint[] destPoints, IntRectangle srcRect, UnitKind srcUnit)
	{
		if (destPoints == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572224));
		}

		Offset2D[] converted = new Offset2D[destPoints.Length];
		for (int i = 0; i < destPoints.Length; i++)
		{
			converted[i] = (Offset2D)destPoints[i];
		}

		this.DrawImage(image, converted, (FloatRect)srcRect, srcUnit);
	}

	public void DrawImage(Canvas2 image, IntPoint[] destPoints, IntRectangle srcRect, UnitKind srcUnit, GraphicsState2 state)
	{
		if (destPoints == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572203));
		}

		Offset2D[] converted = new Offset2D[destPoints.Length];
		for (int i = 0; i < destPoints.Length; i++)
		{
			converted[i] = (Offset2D)destPoints[i];
		}

		this.DrawImage(image, converted, (FloatRect)srcRect, srcUnit, state);
	}

	public void DrawImage(Canvas2 image, Offset2D[] destPoints, FloatRect srcRect, UnitKind srcUnit, GraphicsState2 state)
	{
		this.DrawImageCore(image, state, destPoints, srcRect, srcUnit);
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, IntRectangle srcRect, UnitKind srcUnit)
	{
		this.DrawImage(image, (FloatRect)destRect, (FloatRect)srcRect, srcUnit);
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, UnitKind srcUnit, GraphicsState2 state)
	{
		FloatRect source = new FloatRect((float)srcX, (float)srcY, (float)srcWidth, (float)srcHeight);
		this.DrawImageCore(image, state, (FloatRect)destRect, source, srcUnit);
	}

	public void DrawImage(Canvas2 image, FloatRect destRect, FloatRect srcRect, UnitKind srcUnit)
	{
		this.DrawImageCore(image, (GraphicsState2)null, destRect, srcRect, srcUnit);
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, UnitKind srcUnit)
	{
		FloatRect source = new FloatRect((float)srcX, (float)srcY, (float)srcWidth, (float)srcHeight);
		this.DrawImage(image, (FloatRect)destRect, source, srcUnit);
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, UnitKind srcUnit)
	{
		FloatRect source = new FloatRect(srcX, srcY, srcWidth, srcHeight);
		this.DrawImage(image, (FloatRect)destRect, source, srcUnit);
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, UnitKind srcUnit, GraphicsState2 state)
	{
		FloatRect source = new FloatRect(srcX, srcY, srcWidth, srcHeight);
		this.DrawImageCore(image, state, (FloatRect)destRect, source, srcUnit);
	}

	/// <summary>
	/// The DrawImageUnscaled overloads pass only a position to DrawImage(image, x, y), so any
	/// width, height or rectangle size is ignored, while the DPI scaling of that overload still
	/// applies.
	/// </summary>
	public void DrawImageUnscaled(Canvas2 image, int x, int y)
	{
		this.DrawImage(image, x, y);
	}

	public void DrawImageUnscaled(Canvas2 image, IntPoint point)
	{
		this.DrawImage(image, point.GetX(), point.GetY());
	}

	public void DrawImageUnscaled(Canvas2 image, IntRectangle rect)
	{
		this.DrawImage(image, rect.GetLeft(), rect.GetTop());
	}

	public void DrawImageUnscaled(Canvas2 image, int x, int y, int width, int height)
	{
		this.DrawImage(image, x, y);
	}

	/// <summary>
	/// Replaces the node clip with the rectangle, given in device coordinates with no ToDeviceClip
	/// mapping, draws the image at the rectangle's top-left, then replaces the clip with the saved
	/// clone. The rectangle replaces the earlier clip rather than intersecting it.
	/// </summary>
	public void DrawImageThumbnail(Canvas2 image, IntRectangle rect)
	{
		IntRect bounds = default(IntRect);
		bounds.SetBounds(rect.GetX(), rect.GetY(), rect.GetRight(), rect.GetBottom());
		StoreHandle savedClip = this.currentNode.GetMatrix().Clone();
		this.currentNode.GetMatrix().GetNative().bzps(bounds, Brush5.AppendMode.Replace);
		this.DrawImage(image, rect.GetLeft(), rect.GetTop());
		this.currentNode.GetMatrix().GetNative().bzps(savedClip.GetNative(), Brush5.AppendMode.Replace);
	}

	public void DrawLine(Pen4 pen, IntPoint pt1, IntPoint pt2)
	{
		this.DrawLine(pen, (float)pt1.GetX(), (float)pt1.GetY(), (float)pt2.GetX(), (float)pt2.GetY());
	}

	public void DrawLine(Pen4 pen, int x1, int y1, int x2, int y2)
	{
		this.DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
	}

	public void DrawLine(Pen4 pen, Offset2D pt1, Offset2D pt2)
	{
		this.DrawLine(pen, pt1.GetX(), pt1.GetY(), pt2.GetX(), pt2.GetY());
	}

	/// <summary>
	/// A null pen throws before any path is built; the line is a two-point path from blxj to blxk.
	/// </summary>
	public void DrawLine(Pen4 pen, float x1, float y1, float x2, float y2)
	{
		if (pen == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923572198));
		}

		PathGeometry2 path = new PathGeometry2();
		path.blxj(x1, y1);
		path.blxk(x2, y2);
		this.DrawGeometry(path, pen);
	}

	public void DrawPolyline(Pen4 pen, Offset2D[] points)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571729));
		}

		if (points.Length < 2)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923578190));
		}

		// Each adjacent pair becomes its own DrawLine call, so n points give n minus 1 separately
		// stroked paths rather than one joined path.
		for (int i = 0; i < points.Length - 1; i++)
		{
			this.DrawLine(pen, points[i], points[i + 1]);
		}
	}

	public void DrawPolyline(Pen4 pen, IntPoint[] points)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571724));
		}

		if (points.Length < 2)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923578190));
		}

		for (int i = 0; i < points.Length - 1; i++)
		{
			this.DrawLine(pen, (float)points[i].GetX(), (float)points[i].GetY(), (float)points[i + 1].GetX(), (float)points[i + 1].GetY());
		}
	}

	/// <summary>
	/// Strokes the builder's path with the pen layout.
	/// </summary>
	public void FillWithColor(Pen4 pen, PathBuilder5 path)
	{
		this.DrawGeometry(path.GetPath(), pen);
	}

	/// <summary>
	/// Builds an arc with blxu, adds a line to the centre of the bounds and calls blxn, the same
	/// sequence FillPie uses, but strokes it with the pen.
	/// </summary>
	public void DrawEllipse(Pen4 pen, FloatRect rect, float startAngle, float sweepAngle)
	{
		FloatRect2 bounds = GeometryConverters2.ToIntRect(rect);
		PathGeometry2 path = new PathGeometry2();
		path.blxu(bounds, startAngle, sweepAngle, true, false);
		path.blxk(bounds.CenterX(), bounds.CenterY());
		path.blxn();
		this.DrawGeometry(path, pen);
	}

	public void DrawEllipse(Pen4 pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		this.DrawEllipse(pen, new FloatRect(x, y, width, height), startAngle, sweepAngle);
	}

	public void FillPolygon(Pen4 pen, IntPoint[] points)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571719));
		}

		Offset2D[] converted = new Offset2D[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			converted[i] = (Offset2D)points[i];
		}

		this.FillPolygon(pen, converted);
	}

	/// <summary>
	/// No null check on this overload; fewer than two points draw nothing. Otherwise the path runs
	/// from the first point through each later point, is passed to blxn and is stroked with the
	/// pen.
	/// </summary>
	public void FillPolygon(Pen4 pen, Offset2D[] points)
	{
		if (points.Length < 2)
		{
			return;
		}

		PathGeometry2 path = new PathGeometry2();
		path.blxj(points[0].GetX(), points[0].GetY());
		for (int i = 1; i < points.Length; i++)
		{
			path.blxk(points[i].GetX(), points[i].GetY());
		}

		path.blxn();
		this.DrawGeometry(path, pen);
	}

	public void FillRectangle(Pen4 pen, int x, int y, int width, int height)
	{
		this.FillRectangle2(pen, (float)x, (float)y, (float)width, (float)height);
	}

	public void FillRectangle(Pen4 pen, IntRectangle rect)
	{
		this.FillRectangle2(pen, (float)rect.GetLeft(), (float)rect.GetTop(), (float)rect.GetWidth(), (float)rect.GetHeight());
	}

	/// <summary>
	/// A null pen throws here, so DrawRectangles reports a null pen on its first element. A
	/// rectangle whose computed Width() or Height() is below float.Epsilon, which covers zero
	/// sizes, is skipped without drawing.
	/// </summary>
	public void FillRectangle2(Pen4 pen, float x, float y, float width, float height)
	{
		if (pen == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571762));
		}

		FloatRect2 rect = new FloatRect2(x, y, x + width, y + height);
		if (rect.Width() < float.Epsilon || rect.Height() < float.Epsilon)
		{
			return;
		}

		this.DrawBox(rect, pen);
	}

	/// <summary>
	/// A null or empty array throws; each rectangle is passed through FillRectangle2 in order, so
	/// an earlier rectangle may already be drawn when a later call fails.
	/// </summary>
	public void DrawRectangles(Pen4 pen, FloatRect[] rects)
	{
		if (rects == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571757));
		}

		if (rects.Length == 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923578190));
		}

		foreach (FloatRect rect in rects)
		{
			this.FillRectangle2(pen, rect.GetX(), rect.GetY(), rect.GetWidth(), rect.GetHeight());
		}
	}

	public void DrawRectangles(Pen4 pen, IntRectangle[] rects)
	{
		if (rects == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571752));
		}

		if (rects.Length == 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923578190));
		}

		foreach (IntRectangle rect in rects)
		{
			this.FillRectangle2(pen, (float)rect.GetLeft(), (float)rect.GetTop(), (float)rect.GetWidth(), (float)rect.GetHeight());
		}
	}

	/// <summary>
	/// The overloads that take a point build a zero-size layout rectangle at that point and pass a
	/// null format.
	/// </summary>
	public void DrawString(string text, TextFont font, DisposableResource brush, FloatRect layoutRectangle)
	{
		this.DrawString(text, font, brush, layoutRectangle, (RenderState3)null);
	}

	public void DrawString(string text, TextFont font, DisposableResource brush, Offset2D point)
	{
		this.DrawString(text, font, brush, new FloatRect(point.GetX(), point.GetY(), 0f, 0f), (RenderState3)null);
	}

	public void DrawString(string text, TextFont font, DisposableResource brush, Offset2D point, RenderState3 format)
	{
		this.DrawString(text, font, brush, new FloatRect(point.GetX(), point.GetY(), 0f, 0f), format);
	}

	public void DrawString(string text, TextFont font, DisposableResource brush, float x, float y, RenderState3 format)
	{
		this.DrawString(text, font, brush, new FloatRect(x, y, 0f, 0f), format);
	}

	public void DrawString(string text, TextFont font, DisposableResource brush, float x, float y)
	{
		this.DrawString(text, font, brush, new FloatRect(x, y, 0f, 0f), (RenderState3)null);
	}

	/// <summary>
	/// The layout takes the brush, the colour matrix, line endings from the format, the font in the
	/// current unit at the image's current vertical DPI, and the alignment. Word wrap is turned off
	/// before the text is handed to DrawTextCore.
	/// </summary>
	public void DrawString(string text, TextFont font, DisposableResource brush, FloatRect layoutRectangle, RenderState3 format)
	{
		TextLayout3 layout = new TextLayout3();
		ShapeRenderMapper.RenderShape(brush, layout);
		ShapeRenderMapper.ApplyClipMode(this.GetColorMatrix(), layout);
		ShapeRenderMapper.ApplyLineEndings(format, this.GetStringFormat(), this.image.GetDpiY(), layout);
		ShapeRenderMapper.ApplyTextFont(text, font, this.GetStringFormat(), this.image.GetDpiY(), layout);
		ShapeRenderMapper.ApplyHorizontalAlign(this.GetBrush(), layout);
		layout.SetWordWrap(false);
		this.DrawTextCore(text, GeometryConverters2.ToIntRect(layoutRectangle), layout);
	}

	/// <summary>
	/// Sets the fill mode with blws after smoothing. The two-argument overload below does not call
	/// blws, so its path keeps whatever fill mode PathGeometry2 starts with.
	/// </summary>
	public void FillClosedCurve(DisposableResource brush, Offset2D[] points, PolygonFillMode fillMode, float tension)
	{
		Vector22[] vectors = GeometryConverters2.ToFloatPointArray(points);
		PathGeometry2 path = new PathGeometry2();
		CurveSmoother.SmoothClosedCurve(path, vectors, tension);
		path.blws(PathBuilder5.ToNativeFillMode(fillMode));
		this.DrawGeometry(path, brush);
	}

	public void FillClosedCurve(DisposableResource brush, Offset2D[] points)
	{
		Vector22[] vectors = GeometryConverters2.ToFloatPointArray(points);
		PathGeometry2 path = new PathGeometry2();
		CurveSmoother.SmoothClosedCurve(path, vectors, 0.5f);
		this.DrawGeometry(path, brush);
	}

	public void FillClosedCurve(DisposableResource brush, Offset2D[] points, PolygonFillMode fillMode)
	{
		this.FillClosedCurve(brush, points, fillMode, 0.5f);
	}

	public void FillClosedCurve(DisposableResource brush, IntPoint[] points)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571795));
		}

		Offset2D[] converted = new Offset2D[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			converted[i] = (Offset2D)points[i];
		}

		this.FillClosedCurve(brush, converted);
	}

	public void FillClosedCurve(DisposableResource brush, IntPoint[] points, PolygonFillMode fillMode)
	{
		this.FillClosedCurve(brush, points, fillMode, 0.5f);
	}

	public void FillClosedCurve(DisposableResource brush, IntPoint[] points, PolygonFillMode fillMode, float tension)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571790));
		}

		Offset2D[] converted = new Offset2D[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			converted[i] = (Offset2D)points[i];
		}

		this.FillClosedCurve(brush, converted, fillMode, tension);
	}

	/// <summary>
	/// Builds the path with blxr from the converted rectangle and fills it with the brush layout.
	/// </summary>
	public void FillEllipse(DisposableResource brush, FloatRect rect)
	{
		PathGeometry2 path = new PathGeometry2();
		path.blxr(GeometryConverters2.ToIntRect(rect));
		this.DrawGeometry(path, brush);
	}

	public void FillEllipse(DisposableResource brush, float x, float y, float width, float height)
	{
		this.FillEllipse(brush, new FloatRect(x, y, width, height));
	}

	public void FillPath(DisposableResource brush, PathBuilder5 path)
	{
		this.DrawGeometry(path.GetPath(), brush);
	}

	public void FillPie(DisposableResource brush, IntRectangle rect, float startAngle, float sweepAngle)
	{
		this.FillPie(brush, (float)rect.GetLeft(), (float)rect.GetTop(), (float)rect.GetWidth(), (float)rect.GetHeight(), startAngle, sweepAngle);
	}

	public void FillPie(DisposableResource brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		// Bounds are left, top, right, bottom, so x 0, y 0, width 100, height 50 gives 0,0,100,50;
		// the arc, the line to the centre and blxn then form the filled shape.
		FloatRect2 bounds = new FloatRect2(x, y, width + x, height + y);
		PathGeometry2 path = new PathGeometry2();
		path.blxu(bounds, startAngle, sweepAngle, true, false);
		path.blxk(bounds.CenterX(), bounds.CenterY());
		path.blxn();
		this.DrawGeometry(path, brush);
	}

	public void FillPie(DisposableResource brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
	{
		this.FillPie(brush, (float)x, (float)y, (float)width, (float)height, (float)startAngle, (float)sweepAngle);
	}

	/// <summary>
	/// Joins the points with straight segments without smoothing, calls blxn and sets the fill
	/// mode. Fewer than two points draw nothing, and a null Offset2D array fails at points.Length
	/// with a NullReferenceException.
	/// </summary>
	public void FillClosedCurves(DisposableResource brush, Offset2D[] points, PolygonFillMode fillMode)
	{
		if (points.Length < 2)
		{
			return;
		}

		PathGeometry2 path = new PathGeometry2();
		path.blxj(points[0].GetX(), points[0].GetY());
		for (int i = 1; i < points.Length; i++)
		{
			path.blxk(points[i].GetX(), points[i].GetY());
		}

		path.blxn();
		path.blws(PathBuilder5.ToNativeFillMode(fillMode));
		this.DrawGeometry(path, brush);
	}

	public void FillClosedCurves(DisposableResource brush, Offset2D[] points)
	{
		// PolygonFillMode.Alternate is the default fill mode for both FillClosedCurves overloads
		// without one.
		this.FillClosedCurves(brush, points, PolygonFillMode.Alternate);
	}

	public void FillClosedCurves(DisposableResource brush, IntPoint[] points)
	{
		this.FillClosedCurves(brush, points, PolygonFillMode.Alternate);
	}

	public void FillClosedCurves(DisposableResource brush, IntPoint[] points, PolygonFillMode fillMode)
	{
		if (points == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571833));
		}

		Offset2D[] converted = new Offset2D[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			converted[i] = (Offset2D)points[i];
		}

		this.FillClosedCurves(brush, converted, fillMode);
	}

	/// <summary>
	/// Unlike FillRectangle2 there is no null or size check; zero or reversed sizes go to DrawBox
	/// as they are.
	/// </summary>
	public void FillRect(DisposableResource brush, float x, float y, float width, float height)
	{
		FloatRect2 rect = new FloatRect2(x, y, x + width, y + height);
		this.DrawBox(rect, brush);
	}

	public void FillRect(DisposableResource brush, FloatRect rect)
	{
		this.FillRect(brush, rect.GetLeft(), rect.GetTop(), rect.GetWidth(), rect.GetHeight());
	}

	/// <summary>
	/// A null array throws, but an empty array simply draws nothing, unlike DrawRectangles, which
	/// throws on empty.
	/// </summary>
	public void FillRects(DisposableResource brush, IntRectangle[] rects)
	{
		if (rects == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571828));
		}

		foreach (IntRectangle rect in rects)
		{
			this.FillRect(brush, (FloatRect)rect);
		}
	}

	public void FillRects(DisposableResource brush, FloatRect[] rects)
	{
		if (rects == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571823));
		}

		foreach (FloatRect rect in rects)
		{
			this.FillRect(brush, rect);
		}
	}

	/// <summary>
	/// Fills a region with the brush. While isFillingRegion is true, CreateBrushLayout disables
	/// stroke-type layouts. Image2 quality and the flag are restored in the finally block even if
	/// drawing throws.
	/// </summary>
	public void MultiplyTransform(DisposableResource brush, StoreHandle region)
	{
		bool flattenGradient = false;
		PathGradientBrush gradient = brush as PathGradientBrush;
		if (gradient != null)
		{
			// A path gradient qualifies when it has no interpolation colours and at least one
			// surround colour, and Array.Exists finds no surround colour that differs from the
			// centre. Surround colours red and red with a red centre qualify; red and blue do not.
			if (gradient.GetInterpolationColors() == null
			    && gradient.GetSurroundColors() != null
			    && gradient.GetSurroundColors().Length >= 1
			    && !Array.Exists(gradient.GetSurroundColors(), color => color != gradient.GetCenterColor()))
			{
				flattenGradient = true;
				// Works on a clone so the caller's region is not changed. It clones what
				// GetTransform returns as a PathBuilder5, calls ApplyTransform on it with the
				// gradient's path, adds the result to the clone, and swaps the brush for a solid
				// PathAdapter of the centre colour.
				region = region.Clone();
				PathBuilder5 path = (PathBuilder5)gradient.GetTransform().Clone();
				path.ApplyTransform(gradient.GetPath());
				region.Add(path);
				brush = new PathAdapter(gradient.GetCenterColor());
			}
		}

		PathGeometry2 geometry = region.GetLayout();
		Image2 savedImage = this.GetImage();
		try
		{
			if (flattenGradient)
			{
				// Only the flattened solid fill switches to Image2.None; the original value comes
				// back in the finally block.
				this.SetImage(Image2.None);
			}

			this.isFillingRegion = true;
			this.DrawGeometry(geometry, brush);
		}
		finally
		{
			this.SetImage(savedImage);
			this.isFillingRegion = false;
		}
	}

	public void ResetClip()
	{
		this.ResetClip(Batch.Flush);
	}

	public void ResetClip(Batch intention)
	{
		ErrorReporter.emex(ResourceStrings2.GetString(-923571866));
	}

	public FloatPoint MeasureString(string text, TextFont font)
	{
		// This MeasureString overload passes a 0,0 layout area; the int width overloads use a
		// fixed height of 999999; the overload with an origin ignores the origin and measures with
		// width 0.
		return this.MeasureString(text, font, new FloatPoint(0f, 0f));
	}

	public FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea)
	{
		return this.MeasureString(text, font, layoutArea, (RenderState3)null);
	}

	public FloatPoint MeasureString(string text, TextFont font, int width)
	{
		return this.MeasureString(text, font, new FloatPoint((float)width, 999999f));
	}

	public FloatPoint MeasureString(string text, TextFont font, Offset2D origin, RenderState3 format)
	{
		return this.MeasureString(text, font, 0, format);
	}

	public FloatPoint MeasureString(string text, TextFont font, int width, RenderState3 format)
	{
		return this.MeasureString(text, font, new FloatPoint((float)width, 999999f), format);
	}

	public FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea, RenderState3 format)
	{
		int charactersFitted, linesFilled;
		return this.MeasureString(text, font, layoutArea, format, out charactersFitted, out linesFilled);
	}

	public FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea, RenderState3 format, out int charactersFitted, out int linesFilled)
	{
		// Null or empty text returns zero size and zero counts before the font is checked, so a
		// null font with empty text does not throw.
		if (string.IsNullOrEmpty(text))
		{
			charactersFitted = 0;
			linesFilled = 0;
			return new FloatPoint(0f, 0f);
		}

		if (font == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571887));
		}

		// Builds a layout from the font, turns word wrap off, passes true to dtqf on the font
		// family, then applies line endings; no brush or alignment is needed for measuring.
		TextLayout3 layout = new TextLayout3();
		ShapeRenderMapper.ApplyTextFont(text, font, this.GetStringFormat(), this.image.GetDpiY(), layout);
		layout.SetWordWrap(false);
		layout.GetFontFamily().dtqf(true);
		ShapeRenderMapper.ApplyLineEndings(format, this.GetStringFormat(), this.image.GetDpiY(), layout);
		// The area runs from 0,0 to the requested width and height and is adjusted by both the
		// world and text transforms before measurement.
		FloatRect2 area = new FloatRect2(0f, 0f, layoutArea.GetX(), layoutArea.GetY());
		area = this.AdjustLayoutBounds(area, layout);
		FloatPoint3 measured = layout.MeasureText(text, area, out charactersFitted, out linesFilled);
		// Both measured axes are converted from points into the current unit with GetScale, the
		// cached vertical DPI.
		return new FloatPoint(
			TextFont.ConvertFromPoints(measured.GetX(), this.GetStringFormat(), this.GetScale()),
			TextFont.ConvertFromPoints(measured.GetY(), this.GetStringFormat(), this.GetScale()));
	}

	public StoreHandle[] MeasureCharacterRanges(string text, TextFont font, FloatRect layoutRect, RenderState3 format)
	{
		// Empty text returns an empty array before the font or format are checked; after that a
		// null font throws ArgumentNullException and a null format throws ArgumentException.
		if (text == null || text.Length == 0)
		{
			return new StoreHandle[0];
		}

		if (font == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571930));
		}

		if (format == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923571925));
		}

		GridCell[] ranges = format.GetTextures();
		// A format with no ranges also returns an empty array without building a layout.
		if (ranges == null || ranges.Length == 0)
		{
			return new StoreHandle[0];
		}

		// The layout is built the same way as in DrawString but without a brush, and yields one
		// StoreHandle per region returned by BuildGlyphRegions.
		TextLayout3 layout = new TextLayout3();
		ShapeRenderMapper.ApplyClipMode(this.GetColorMatrix(), layout);
		ShapeRenderMapper.ApplyLineEndings(format, this.GetStringFormat(), this.image.GetDpiY(), layout);
		ShapeRenderMapper.ApplyTextFont(text, font, this.GetStringFormat(), this.image.GetDpiY(), layout);
		ShapeRenderMapper.ApplyHorizontalAlign(this.GetBrush(), layout);
		layout.SetWordWrap(false);
		FloatRect2 area = this.AdjustLayoutBounds(GeometryConverters2.ToIntRect(layoutRect), layout);
		Brush5[] regions = layout.BuildGlyphRegions(text, area, ShapeRenderMapper.ToVectorArray(ranges));
		StoreHandle[] result = new StoreHandle[regions.Length];
		for (int i = 0; i < regions.Length; i++)
		{
			result[i] = new StoreHandle(regions[i]);
		}

		return result;
	}

	/// <summary>
	/// Replaces the node extents with a new AffineMatrix3, so later GetRegion calls and world
	/// transforms start again from that matrix.
	/// </summary>
	public void Save()
	{
		this.currentNode.SetExtents(new AffineMatrix3());
	}

	public void CopyFromScreen(Anchor2 upperLeftSource, Anchor2 upperLeftDestination, Offset2D[] points)
	{
		ErrorReporter.emex(ResourceStrings2.GetString(-923571912));
	}

	public void CopyFromScreen(Anchor2 upperLeftSource, Anchor2 upperLeftDestination, IntPoint[] points)
	{
		ErrorReporter.emex(ResourceStrings2.GetString(-923571552));
	}

	public void Translate(int dx, int dy)
	{
		// Moves the node clip, not the extents, by the integer offsets.
		this.currentNode.GetMatrix().Translate(dx, dy);
	}

	public void Translate(float dx, float dy)
	{
		ErrorReporter.emex(ResourceStrings2.GetString(-923571639));
	}

	public void Scale(float dx, float dy)
	{
		this.Scale(dx, dy, MatrixOrder.Prepend);
	}

	/// <summary>
	/// Builds the matrix through AffineMatrix8.Translate with dx and dy and combines it with the
	/// node extents in the given order.
	/// </summary>
	public void Scale(float dx, float dy, MatrixOrder order)
	{
		AffineMatrix8 matrix = new AffineMatrix8();
		matrix.Translate(dx, dy);
		this.ApplyToExtents(matrix, order);
	}

	public void Rotate(float sx, float sy)
	{
		this.Rotate(sx, sy, MatrixOrder.Prepend);
	}

	/// <summary>
	/// Builds the matrix through AffineMatrix8.Scale with sx and sy and combines it with the
	/// extents.
	/// </summary>
	public void Rotate(float sx, float sy, MatrixOrder order)
	{
		AffineMatrix8 matrix = new AffineMatrix8();
		matrix.Scale(sx, sy);
		this.ApplyToExtents(matrix, order);
	}

	public void SetRotation(float angle)
	{
		this.SetRotation(angle, MatrixOrder.Prepend);
	}

	/// <summary>
	/// Builds a rotation matrix with AffineMatrix8.Rotate and combines it with the extents.
	/// </summary>
	public void SetRotation(float angle, MatrixOrder order)
	{
		AffineMatrix8 matrix = new AffineMatrix8();
		matrix.Rotate(angle);
		this.ApplyToExtents(matrix, order);
	}

	public void SetClipRegion(AffineMatrix8 matrix)
	{
		this.SetClipRegion(matrix, MatrixOrder.Prepend);
	}

	/// <summary>
	/// Combines the given matrix with the extents; the overload above uses MatrixOrder.Prepend, as
	/// do all the single-argument forms here.
	/// </summary>
	public void SetClipRegion(AffineMatrix8 matrix, MatrixOrder order)
	{
		this.ApplyToExtents(matrix, order);
	}

	public void SetClip(RenderBridge graphics)
	{
		this.SetClip(graphics, Brushes.Replace);
	}

	public void SetClip(RenderBridge graphics, Brushes combineMode)
	{
		// A null graphics throws ArgumentNullException, and passing a bridge that Equals this
		// surface throws InvalidOperationException; otherwise the region from graphics.GetPen() is
		// combined in the given mode.
		if (graphics == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571710), ResourceStrings2.GetString(-923571689));
		}

		if (graphics.Equals(this))
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923571221));
		}

		this.SetClip(graphics.GetPen(), combineMode);
	}

	public void SetClip(IntRectangle rect)
	{
		this.SetClip(rect, Brushes.Replace);
	}

	public void SetClip(IntRectangle rect, Brushes combineMode)
	{
		// Rectangles and paths are wrapped in a new StoreHandle and go through the StoreHandle
		// overload, so they get the same device mapping and combine modes.
		StoreHandle region = new StoreHandle(rect);
		this.SetClip(region, combineMode);
	}

	public void SetClip(FloatRect rect)
	{
		this.SetClip(rect, Brushes.Replace);
	}

	public void SetClip(FloatRect rect, Brushes combineMode)
	{
		StoreHandle region = new StoreHandle(rect);
		this.SetClip(region, combineMode);
	}

	public void SetClip(PathBuilder5 path)
	{
		this.SetClip(path, Brushes.Replace);
	}

	public void SetClip(PathBuilder5 path, Brushes combineMode)
	{
		if (path == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571233), ResourceStrings2.GetString(-923571689));
		}

		StoreHandle region = new StoreHandle(path);
		this.SetClip(region, combineMode);
	}

	public void SetClip(StoreHandle region, Brushes combineMode)
	{
		if (region == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571292), ResourceStrings2.GetString(-923571689));
		}

		// The region is mapped into device space first; ToDeviceClip may hand back the caller's
		// own object when the world transform passes the cdlv test.
		StoreHandle deviceRegion = this.ToDeviceClip(region);
		// Each combine mode maps to one Brush5.AppendMode: Exclude becomes Difference and
		// Complement becomes ReverseDifference. A value outside the six cases throws
		// ArgumentException and leaves the clip unchanged.
		switch (combineMode)
		{
			case Brushes.Replace:
				this.currentNode.GetMatrix().GetNative().bzps(deviceRegion.GetNative(), Brush5.AppendMode.Replace);
				break;
			case Brushes.Intersect:
				this.currentNode.GetMatrix().GetNative().bzps(deviceRegion.GetNative(), Brush5.AppendMode.Intersect);
				break;
			case Brushes.Union:
				this.currentNode.GetMatrix().GetNative().bzps(deviceRegion.GetNative(), Brush5.AppendMode.Union);
				break;
			case Brushes.Xor:
				this.currentNode.GetMatrix().GetNative().bzps(deviceRegion.GetNative(), Brush5.AppendMode.Xor);
				break;
			case Brushes.Exclude:
				this.currentNode.GetMatrix().GetNative().bzps(deviceRegion.GetNative(), Brush5.AppendMode.Difference);
				break;
			case Brushes.Complement:
				this.currentNode.GetMatrix().GetNative().bzps(deviceRegion.GetNative(), Brush5.AppendMode.ReverseDifference);
				break;
			default:
				throw new ArgumentException(ResourceStrings2.GetString(-923571287), ResourceStrings2.GetString(-923571316));
		}

		// Validate runs on the node clip after every successful combine.
		this.currentNode.GetMatrix().Validate();
	}

	public IntPtr GetHdc()
	{
		return new IntPtr(173);
	}

	public Color2 MultiplyMatrix(Color2 color)
	{
		ErrorReporter.emex(ResourceStrings2.GetString(-923571311));
		throw new NotSupportedException();
	}

	public void ExcludeClip(StoreHandle region)
	{
		// Intersects the node clip with the bzpc rectangle of the region. The region is not passed
		// through ToDeviceClip, so it is taken as device coordinates.
		this.currentNode.GetMatrix().GetNative().bzps(region.GetNative().bzpc(), Brush5.AppendMode.Intersect);
	}

	public void ExcludeClip(IntRectangle rect)
	{
		IntRect bounds = default(IntRect);
		bounds.SetBounds(rect.GetX(), rect.GetY(), rect.GetRight(), rect.GetBottom());
		// Intersects the node clip with the rectangle in device coordinates, using right and
		// bottom as the far edges.
		this.currentNode.GetMatrix().GetNative().bzps(bounds, Brush5.AppendMode.Intersect);
	}

	public void ExcludeClip(FloatRect rect)
	{
		throw new NotSupportedException(ErrorReporter.emew(ResourceStrings2.GetString(-923571377)));
	}

	public bool IsVisible(int x, int y)
	{
		return this.IsVisible((float)x, (float)y);
	}

	public bool IsVisible(IntPoint point)
	{
		return this.IsVisible(point.GetX(), point.GetY());
	}

	/// <summary>
	/// Tests the point against the device-space clip bounds; the point itself is not transformed,
	/// so world coordinates only match when the world transform is the identity.
	/// </summary>
	public bool IsVisible(float x, float y)
	{
		return this.GetClipBounds().Contains(x, y);
	}

	public bool IsVisible(Offset2D point)
	{
		return this.IsVisible(point.GetX(), point.GetY());
	}

	public bool IsVisible(int x, int y, int width, int height)
	{
		return this.IsVisible((float)x, (float)y, (float)width, (float)height);
	}

	public bool IsVisible(IntRectangle rect)
	{
		return this.IsVisible(rect.GetLeft(), rect.GetTop(), rect.GetWidth(), rect.GetHeight());
	}

	public bool IsVisible(float x, float y, float width, float height)
	{
		return this.IsVisible(new FloatRect(x, y, width, height));
	}

	/// <summary>
	/// True when the rectangle overlaps the device-space clip bounds at all, not only when it lies
	/// fully inside them.
	/// </summary>
	public bool IsVisible(FloatRect rect)
	{
		return this.GetClipBounds().IntersectsWith(rect);
	}

	public void ReleaseHdc(IntPtr hdc)
	{
	}

	public void ReleaseHdc()
	{
	}

	/// <summary>
	/// Pushes a child of the current node, marked with false, links it as the current node's
	/// sibling and makes it current. The returned token holds the parent's id, the state that
	/// restoring goes back to.
	/// </summary>
	public IntHolder2 GetGraphicsState()
	{
		ViewportNode node = new ViewportNode(this.currentNode, false);
		this.currentNode.SetSibling(node);
		this.currentNode = node;
		return new IntHolder2(this.currentNode.GetParent().GetId());
	}

	public void RestoreState(IntHolder2 state)
	{
		// Starts at the current node and compares parent ids, so only ancestors can match. An
		// unknown id runs up to the root and changes nothing.
		for (ViewportNode node = this.currentNode; node.GetParent() != null; node = node.GetParent())
		{
			// Restoring an earlier token also drops every later state. With tokens r then n1 taken
			// in turn, RestoreState(r) passes node2, whose parent is n1, then node1, whose parent
			// is r, and makes the root current.
			if (node.GetParent().GetId() == state.GetValue())
			{
				this.currentNode = node.GetParent();
				// Clears the link from the matched parent's child so the popped chain is no longer
				// reachable from the new current node.
				node.SetSibling(null);
				return;
			}
		}
	}

	public void Flush()
	{
		// Replaces the clip with a default-constructed StoreHandle, mapped through ToDeviceClip
		// like any other region.
		StoreHandle region = new StoreHandle();
		this.SetClip(region, Brushes.Replace);
	}

	public IndexWrapper MeasureLayout()
	{
		// Same push as GetGraphicsState but the child is created with true, and the token is an
		// IndexWrapper that ApplyLayout accepts.
		ViewportNode node = new ViewportNode(this.currentNode, true);
		this.currentNode.SetSibling(node);
		this.currentNode = node;
		return new IndexWrapper(this.currentNode.GetParent().GetId());
	}

	public IndexWrapper MeasureLayout(IntRectangle dstRect, IntRectangle srcRect, UnitKind unit)
	{
		FloatRect destination = new FloatRect((float)dstRect.GetX(), (float)dstRect.GetY(), (float)dstRect.GetWidth(), (float)dstRect.GetHeight());
		FloatRect source = new FloatRect((float)srcRect.GetX(), (float)srcRect.GetY(), (float)srcRect.GetWidth(), (float)srcRect.GetHeight());
		return this.MeasureLayout(destination, source, unit);
	}

	public IndexWrapper MeasureLayout(FloatRect dstRect, FloatRect srcRect, UnitKind unit)
	{
		float scaleX, scaleY, offsetX, offsetY;
		// When the unit equals the current one, scales are plain size ratios times line width and
		// offsets are converted to pixels. For example, destination 0,0,200,100, source
		// 0,0,100,100 and line width 1 give scales 2 and 1 with zero offsets.
		if (unit == this.GetStringFormat())
		{
			scaleX = dstRect.GetWidth() / srcRect.GetWidth() * this.GetLineWidth();
			scaleY = dstRect.GetHeight() / srcRect.GetHeight() * this.GetLineWidth();
			offsetX = TextFont.ConvertToPixels(dstRect.GetLeft() - srcRect.GetLeft(), unit, this.GetOpacity()) * this.GetLineWidth();
			offsetY = TextFont.ConvertToPixels(dstRect.GetTop() - srcRect.GetTop(), unit, this.GetScale()) * this.GetLineWidth();
		}
		else
		{
			// For a different unit, the destination is converted from the current unit and
			// multiplied by line width, while the source is converted from its own unit;
			// horizontal values use GetOpacity and vertical ones GetScale. A zero source size
			// produces an infinite or NaN scale through float division.
			float dstLeft = TextFont.ConvertToPixels(dstRect.GetLeft(), this.GetStringFormat(), this.GetOpacity()) * this.GetLineWidth();
			float dstTop = TextFont.ConvertToPixels(dstRect.GetTop(), this.GetStringFormat(), this.GetScale()) * this.GetLineWidth();
			float dstWidth = TextFont.ConvertToPixels(dstRect.GetWidth(), this.GetStringFormat(), this.GetOpacity()) * this.GetLineWidth();
			float dstHeight = TextFont.ConvertToPixels(dstRect.GetHeight(), this.GetStringFormat(), this.GetScale()) * this.GetLineWidth();
			float srcLeft = TextFont.ConvertToPixels(srcRect.GetLeft(), unit, this.GetOpacity());
			float srcTop = TextFont.ConvertToPixels(srcRect.GetTop(), unit, this.GetScale());
			float srcWidth = TextFont.ConvertToPixels(srcRect.GetWidth(), unit, this.GetOpacity());
			float srcHeight = TextFont.ConvertToPixels(srcRect.GetHeight(), unit, this.GetScale());
			scaleX = dstWidth / srcWidth;
			scaleY = dstHeight / srcHeight;
			offsetX = dstLeft - srcLeft;
			offsetY = dstTop - srcTop;
		}

		// Folds the parent's center and dimensions into the new node: offset becomes center plus
		// offset times dimension, and scale is multiplied by dimension, so with dimensions 1,1 and
		// center 0,0 the example above yields offset 0,0 and scale 2,1.
		Offset2D center = this.currentNode.GetCenter();
		Offset2D dimensions = this.currentNode.GetDimensions();
		offsetX = center.GetX() + offsetX * dimensions.GetX();
		offsetY = center.GetY() + offsetY * dimensions.GetY();
		scaleX = scaleX * dimensions.GetX();
		scaleY = scaleY * dimensions.GetY();
		ViewportNode node = new ViewportNode(this.currentNode, offsetX, offsetY, scaleX, scaleY, true);
		this.currentNode.SetSibling(node);
		this.currentNode = node;
		return new IndexWrapper(this.currentNode.GetParent().GetId());
	}

	public void ApplyLayout(IndexWrapper container)
	{
		// Same upward walk as RestoreState, matched against the container's code; an unknown code
		// leaves the current node unchanged.
		for (ViewportNode node = this.currentNode; node.GetParent() != null; node = node.GetParent())
		{
			if (node.GetParent().GetId() == container.GetCode())
			{
				this.currentNode = node.GetParent();
				node.SetSibling(null);
				return;
			}
		}
	}

	public void PushTransform(StoreHandle region)
	{
		// Subtracts the region from the node clip in device coordinates, without ToDeviceClip
		// mapping.
		this.currentNode.GetMatrix().GetNative().bzps(region.GetNative(), Brush5.AppendMode.Difference);
	}

	public void PushTransform(IntRectangle rect)
	{
		this.PushTransform(new StoreHandle(rect));
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D destPoint, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		// The ApplyFilter overloads fill in IntPtr.Zero for missing callback data and null for a
		// missing state, convert integer geometry to float, and end in
		// RasterRenderHelper.DrawImage; no surface state is used.
		RasterRenderHelper.DrawImage(metafile, destPoint, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D destPoint, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destPoint, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D[] destPoints, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destPoints, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint destPoint, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destPoint, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint destPoint, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destPoint, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint destPoint, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		this.ApplyFilter(metafile, new Offset2D(destPoint.GetX(), destPoint.GetY()), callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, FloatRect destRect, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destRect, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, FloatRect destRect, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destRect, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, FloatRect destRect, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(metafile, destRect, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, IntRectangle destRect, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destRect, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D destPoint, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destPoint, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D[] destPoints, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destPoints, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint[] destPoints, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destPoints, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint[] destPoints, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destPoints, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint[] destPoints, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		// Only the first three points are copied; a shorter array throws IndexOutOfRangeException
		// here and any extra points are ignored.
		Offset2D[] points = new Offset2D[]
		{
			new Offset2D(destPoints[0].GetX(), destPoints[0].GetY()),
			new Offset2D(destPoints[1].GetX(), destPoints[1].GetY()),
			new Offset2D(destPoints[2].GetX(), destPoints[2].GetY())
		};
		FloatRect source = new FloatRect((float)srcRect.GetLeft(), (float)srcRect.GetTop(), (float)srcRect.GetWidth(), (float)srcRect.GetHeight());
		this.ApplyFilter(metafile, points, source, unit, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint[] destPoints, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destPoints, srcRect, unit, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint[] destPoints, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destPoints, srcRect, unit, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D[] destPoints, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(metafile, destPoints, srcRect, unit, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D[] destPoints, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destPoints, srcRect, unit, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D[] destPoints, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destPoints, srcRect, unit, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, IntRectangle destRect, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		FloatRect destination = new FloatRect((float)destRect.GetLeft(), (float)destRect.GetTop(), (float)destRect.GetWidth(), (float)destRect.GetHeight());
		FloatRect source = new FloatRect((float)srcRect.GetLeft(), (float)srcRect.GetTop(), (float)srcRect.GetWidth(), (float)srcRect.GetHeight());
		this.ApplyFilter(metafile, destination, source, unit, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, IntRectangle destRect, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destRect, srcRect, unit, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, IntRectangle destRect, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destRect, srcRect, unit, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D[] destPoints, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(metafile, destPoints, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, FloatRect destRect, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(metafile, destRect, srcRect, unit, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, FloatRect destRect, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destRect, srcRect, unit, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint destPoint, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		FloatRect source = new FloatRect((float)srcRect.GetLeft(), (float)srcRect.GetTop(), (float)srcRect.GetWidth(), (float)srcRect.GetHeight());
		this.ApplyFilter(metafile, new Offset2D(destPoint.GetX(), destPoint.GetY()), source, unit, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint destPoint, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destPoint, srcRect, unit, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint destPoint, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destPoint, srcRect, unit, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, IntRectangle destRect, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destRect, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D destPoint, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(metafile, destPoint, srcRect, unit, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D destPoint, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destPoint, srcRect, unit, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, Offset2D destPoint, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback)
	{
		this.ApplyFilter(metafile, destPoint, srcRect, unit, callback, IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage metafile, IntPoint[] destPoints, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		// Same three-point rule as above for the overload without a source rectangle.
		Offset2D[] points = new Offset2D[]
		{
			new Offset2D(destPoints[0].GetX(), destPoints[0].GetY()),
			new Offset2D(destPoints[1].GetX(), destPoints[1].GetY()),
			new Offset2D(destPoints[2].GetX(), destPoints[2].GetY())
		};
		this.ApplyFilter(metafile, points, callback, callbackData, state);
	}

	public void ApplyFilter(MetafileImage metafile, FloatRect destRect, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData)
	{
		this.ApplyFilter(metafile, destRect, srcRect, unit, callback, callbackData, (GraphicsState2)null);
	}

	public void ApplyFilter(MetafileImage metafile, IntRectangle destRect, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 state)
	{
		FloatRect destination = new FloatRect((float)destRect.GetLeft(), (float)destRect.GetTop(), (float)destRect.GetWidth(), (float)destRect.GetHeight());
		this.ApplyFilter(metafile, destination, callback, callbackData, state);
	}

	public void LoadBuffer(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923571408));
		}

		throw new ArgumentException();
	}

	/// <summary>
	/// Applies a matrix to the current extents in the given order.
	/// </summary>
	private void ApplyToExtents(AffineMatrix8 matrix, MatrixOrder order)
	{
		// Prepend passes the matrix to cdmr and Append passes it to cdmy, both changing the node
		// extents in place; any other MatrixOrder value throws ArgumentException.
		if (order == MatrixOrder.Prepend)
		{
			this.currentNode.GetExtents().cdmr(matrix.GetMatrix());
			return;
		}

		if (order == MatrixOrder.Append)
		{
			this.currentNode.GetExtents().cdmy(matrix.GetMatrix());
			return;
		}

		throw new ArgumentException(ResourceStrings2.GetString(-923578190));
	}

	private FloatRect2 AdjustLayoutBounds(FloatRect2 bounds, TextLayout3 layout)
	{
		// Both the world and the text transform are passed, so text bounds follow the node's
		// extents, dimensions, center and limits.
		return layout.AdjustBounds(bounds, this.GetWorldTransform(), this.GetTextTransform());
	}

	/// <summary>
	/// A new layout is built for each draw call, taking the pen style, the fill mode from GetImage
	/// and the alignment from GetBrush.
	/// </summary>
	private TextLayout3 CreatePenLayout(Pen4 pen)
	{
		TextLayout3 layout = new TextLayout3();
		ShapeRenderMapper.ApplyStyle(pen, layout);
		ShapeRenderMapper.ApplyFillMode(this.GetImage(), layout);
		ShapeRenderMapper.ApplyHorizontalAlign(this.GetBrush(), layout);
		return layout;
	}

	private TextLayout3 CreateBrushLayout(DisposableResource brush)
	{
		TextLayout3 layout = new TextLayout3();
		ShapeRenderMapper.RenderShape(brush, layout);
		ShapeRenderMapper.ApplyFillMode(this.GetImage(), layout);
		ShapeRenderMapper.ApplyHorizontalAlign(this.GetBrush(), layout);
		// Only region fills from MultiplyTransform disable a layout whose flags come out as
		// ColorMode4.Stroke; ordinary brush fills keep it enabled.
		if (this.isFillingRegion)
		{
			if (layout.GetLayoutFlags() == ColorMode4.Stroke)
			{
				layout.SetIsEnabled(false);
			}
		}

		return layout;
	}

	private void DrawGeometry(PathGeometry2 path, Pen4 pen)
	{
		this.DrawGeometry(path, this.CreatePenLayout(pen));
	}

	private void DrawGeometry(PathGeometry2 path, DisposableResource brush)
	{
		this.DrawGeometry(path, this.CreateBrushLayout(brush));
	}

	private void DrawGeometry(PathGeometry2 path, TextLayout3 layout)
	{
		// A path that fails blwn throws before any context state is changed, so nothing needs
		// restoring.
		if (!path.blwn())
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923571451));
		}

		AffineMatrix3 savedRoot = this.context.GetRootTransform();
		AffineMatrix3 savedClip = this.context.GetClipTransform();
		// bzpt yields a saved copy of the context style, which the finally block writes back with
		// bzpi after the clip intersection below.
		Brush5 savedStyle = this.context.GetStyle().bzpt();
		try
		{
			this.context.SetRootTransform(RootScaleTransform);
			this.context.SetClipTransform(ClipScaleTransform);
			AffineMatrix3 transform = this.GetWorldTransform();
			// For HintMode.Half or HighQuality, -0.5 on both axes goes to cdms on the world
			// transform; other hint modes leave it unchanged.
			if (this.GetIcon() == HintMode.Half || this.GetIcon() == HintMode.HighQuality)
			{
				transform.cdms(-0.5f, -0.5f);
			}

			this.context.GetStyle().bzps(this.currentNode.GetMatrix().GetNative(), Brush5.AppendMode.Intersect);
			// The context's transform is set here and is not put back in the finally block; the
			// root and clip matrices and the style are.
			this.context.SetTransform(transform);
			this.context.DrawPath(path, layout);
		}
		finally
		{
			this.context.GetStyle().bzpi(savedStyle);
			this.context.SetRootTransform(savedRoot);
			this.context.SetClipTransform(savedClip);
		}
	}

	private void DrawBox(FloatRect2 rect, Pen4 pen)
	{
		this.DrawBox(rect, this.CreatePenLayout(pen));
	}

	private void DrawBox(FloatRect2 rect, DisposableResource brush)
	{
		this.DrawBox(rect, this.CreateBrushLayout(brush));
	}

	/// <summary>
	/// Same save, transform, clip and restore sequence as DrawGeometry, but the rectangle goes to
	/// DrawPoint and no path check is made.
	/// </summary>
	private void DrawBox(FloatRect2 rect, TextLayout3 layout)
	{
		AffineMatrix3 savedRoot = this.context.GetRootTransform();
		AffineMatrix3 savedClip = this.context.GetClipTransform();
		Brush5 savedStyle = this.context.GetStyle().bzpt();
		try
		{
			this.context.SetRootTransform(RootScaleTransform);
			this.context.SetClipTransform(ClipScaleTransform);
			AffineMatrix3 transform = this.GetWorldTransform();
			if (this.GetIcon() == HintMode.Half || this.GetIcon() == HintMode.HighQuality)
			{
				transform.cdms(-0.5f, -0.5f);
			}

			this.context.GetStyle().bzps(this.currentNode.GetMatrix().GetNative(), Brush5.AppendMode.Intersect);
			this.context.SetTransform(transform);
			this.context.DrawPoint(rect, layout);
		}
		finally
		{
			this.context.GetStyle().bzpi(savedStyle);
			this.context.SetRootTransform(savedRoot);
			this.context.SetClipTransform(savedClip);
		}
	}

	private void DrawImageCore(Canvas2 image, GraphicsState2 state, FloatRect2 source, AffineMatrix3 transform)
	{
		RasterCodec2 codec = TiffImageResolver.ResolveRootImage(image);
		TextLayout3 layout = new TextLayout3();
		// Image draws start from a layout with all four colour channels at 255 and a measure mode
		// taken from the current interpolation setting through ResolveFilterQuality.
		layout.SetColor(255, 255, 255, 255);
		layout.SetMeasureMode(this.ResolveFilterQuality());
		ShapeRenderMapper.ApplyFill(state, layout);
		ShapeRenderMapper.ApplyHorizontalAlign(this.GetBrush(), layout);
		// Unlike path drawing, the static root and clip matrices are not used, no -0.5 hint shift
		// is applied, and the context transform set here is not restored.
		this.context.SetTransform(this.GetWorldTransform());
		if (layout.GetMeasureMode() == zou.Low)
		{
			// When the mode is zou.Low and cdma or cdmb of the image transform is below 0.5, the
			// mode rises to zou.Medium.
			if (transform.cdma() < 0.5 || transform.cdmb() < 0.5)
			{
				layout.SetMeasureMode(zou.Medium);
			}
		}

		Brush5 savedStyle = this.context.GetStyle().bzpt();
		try
		{
			this.context.GetStyle().bzps(this.currentNode.GetMatrix().GetNative(), Brush5.AppendMode.Intersect);
			this.context.DrawImage(codec, source, transform, layout);
		}
		finally
		{
			this.context.GetStyle().bzpi(savedStyle);
		}
	}

	private void DrawImageCore(Canvas2 image, GraphicsState2 state, Offset2D[] destPoints, FloatRect srcRect, UnitKind unit)
	{
		// A unit other than pixels is reported through emex or emey depending on FeatureFlags4;
		// this check comes before the empty-source check, so it also fires for an empty source.
		if (unit != UnitKind.Pixel)
		{
			string message = string.Format(ResourceStrings2.GetString(-923570949), unit.ToString());
			if (FeatureFlags4.IsEnabled())
			{
				ErrorReporter.emex(message);
			}
			else
			{
				ErrorReporter.emey(message);
			}
		}

		// A zero-width or zero-height source draws nothing, which also keeps the divisions below
		// from dividing by zero.
		if (srcRect.GetWidth() == 0f || srcRect.GetHeight() == 0f)
		{
			return;
		}

		if (destPoints.Length < 3)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923571026));
		}

		AffineMatrix3 transform = new AffineMatrix3();
		transform.cdmk(-srcRect.GetLeft(), -srcRect.GetTop());
		AffineMatrix3 skew = new AffineMatrix3();
		// Point 1 gives the horizontal edge and point 2 the vertical edge. Source 0,0,100,50 with
		// points 10,10, 210,10 and 10,110 gives scaleX 2, scaleY 2 and both skews 0.
		float scaleX = (destPoints[1].GetX() - destPoints[0].GetX()) / srcRect.GetWidth();
		float scaleY = (destPoints[2].GetY() - destPoints[0].GetY()) / srcRect.GetHeight();
		float skewX = (destPoints[2].GetX() - destPoints[0].GetX()) / srcRect.GetHeight();
		float skewY = (destPoints[1].GetY() - destPoints[0].GetY()) / srcRect.GetWidth();
		skew.cdmi(scaleX, skewX, 0f, skewY, scaleY, 0f, 0f, 0f, 1f);
		// The matrix takes the negated source origin first, then the skew matrix and then the
		// first destination point through cdmp.
		transform.cdmp(skew, transform);
		AffineMatrix3 offset = new AffineMatrix3();
		offset.cdmk(destPoints[0].GetX(), destPoints[0].GetY());
		transform.cdmp(offset, transform);
		FloatRect2 source = new FloatRect2(srcRect.GetLeft(), srcRect.GetTop(), srcRect.GetRight(), srcRect.GetBottom());
		this.DrawImageCore(image, state, source, transform);
	}

	private void DrawImageCore(Canvas2 image, GraphicsState2 state, FloatRect destRect, FloatRect srcRect, UnitKind unit)
	{
		if (unit != UnitKind.Pixel)
		{
			string message = string.Format(ResourceStrings2.GetString(-923570949), unit.ToString());
			if (FeatureFlags4.IsEnabled())
			{
				ErrorReporter.emex(message);
			}
			else
			{
				ErrorReporter.emey(message);
			}
		}

		if (srcRect.GetWidth() == 0f || srcRect.GetHeight() == 0f)
		{
			return;
		}

		// A negative source X is cut off on both sides. Source x -10 width 100 with destination x
		// 0 width 100 becomes source x 0 width 90 and destination x 10 width 90. Negative Y is not
		// adjusted.
		if (srcRect.GetX() < 0f)
		{
			destRect.SetWidth(destRect.GetWidth() + srcRect.GetX());
			destRect.SetX(destRect.GetX() - srcRect.GetX());
			srcRect.SetWidth(srcRect.GetWidth() + srcRect.GetX());
			srcRect.SetX(0f);
		}

		AffineMatrix3 transform = new AffineMatrix3();
		// Destination 0,0,200,100 and source 0,0,100,100 give offsets 0,0 and scales 2 and 1; the
		// scale goes to cdmt together with the destination's left and top.
		float offsetX = destRect.GetLeft() - srcRect.GetLeft();
		float offsetY = destRect.GetTop() - srcRect.GetTop();
		float scaleX = destRect.GetWidth() / srcRect.GetWidth();
		float scaleY = destRect.GetHeight() / srcRect.GetHeight();
		transform.cdmk(offsetX, offsetY);
		transform.cdmt(scaleX, scaleY, destRect.GetLeft(), destRect.GetTop());
		FloatRect2 source = new FloatRect2(srcRect.GetLeft(), srcRect.GetTop(), srcRect.GetRight(), srcRect.GetBottom());
		this.DrawImageCore(image, state, source, transform);
	}

	private void DrawTextCore(string text, FloatRect2 bounds, TextLayout3 layout)
	{
		// Sets both the world transform and the text transform as parent on the context; neither
		// is restored afterwards, only the style.
		this.context.SetTransform(this.GetWorldTransform());
		this.context.SetParentTransform(this.GetTextTransform());
		Brush5 savedStyle = this.context.GetStyle().bzpt();
		try
		{
			this.context.GetStyle().bzps(this.currentNode.GetMatrix().GetNative(), Brush5.AppendMode.Intersect);
			// The bounds are adjusted after the style is intersected, inside the try, so the style
			// is restored even if adjustment fails.
			bounds = this.AdjustLayoutBounds(bounds, layout);
			this.context.emyf(text, bounds, layout);
		}
		finally
		{
			this.context.GetStyle().bzpi(savedStyle);
		}
	}

	private AffineMatrix3 GetWorldTransform()
	{
		// Composes the world transform from a fresh matrix: the node extents through cdmy, then
		// the node dimensions and, for units other than Display, the pixels per unit times line
		// width through cdmt, then the center through cdms, then the node limits through cdmy.
		AffineMatrix3 transform = new AffineMatrix3();
		transform.cdmy(this.currentNode.GetExtents());
		Offset2D dimensions = this.currentNode.GetDimensions();
		transform.cdmt(dimensions.GetX(), dimensions.GetY());
		if (this.GetStringFormat() != UnitKind.Display)
		{
			// The factor is one unit in pixels at the cached DPI times line width; a line width of
			// 2 doubles it on both axes.
			float scaleX = TextFont.ConvertToPixels(1f, this.GetStringFormat(), this.GetOpacity()) * this.GetLineWidth();
			float scaleY = TextFont.ConvertToPixels(1f, this.GetStringFormat(), this.GetScale()) * this.GetLineWidth();
			transform.cdmt(scaleX, scaleY);
		}

		Offset2D center = this.currentNode.GetCenter();
		transform.cdms(center.GetX(), center.GetY());
		transform.cdmy(this.currentNode.GetLimits());
		return transform;
	}

	private AffineMatrix3 GetTextTransform()
	{
		// Same composition as GetWorldTransform except that the unit step uses line width alone,
		// without converting one unit to pixels.
		AffineMatrix3 transform = new AffineMatrix3();
		transform.cdmy(this.currentNode.GetExtents());
		Offset2D dimensions = this.currentNode.GetDimensions();
		transform.cdmt(dimensions.GetX(), dimensions.GetY());
		if (this.GetStringFormat() != UnitKind.Display)
		{
			float scaleX = this.GetLineWidth();
			float scaleY = this.GetLineWidth();
			transform.cdmt(scaleX, scaleY);
		}

		Offset2D center = this.currentNode.GetCenter();
		transform.cdms(center.GetX(), center.GetY());
		transform.cdmy(this.currentNode.GetLimits());
		return transform;
	}

	private zou ResolveFilterQuality()
	{
		// Maps interpolation settings onto zou levels, so Bilinear becomes zou.Low and
		// HighQualityBilinear becomes zou.Medium; any value not listed falls to zou.None.
		switch (this.GetFont())
		{
			case Clip.NearestNeighbor:
				return zou.None;
			case Clip.Default:
			case Clip.Low:
			case Clip.Bilinear:
				return zou.Low;
			case Clip.High:
			case Clip.Bicubic:
			case Clip.HighQualityBicubic:
				return zou.High;
			case Clip.HighQualityBilinear:
				return zou.Medium;
		}

		return zou.None;
	}

	private void GetImageScale(float imageDpiX, float imageDpiY, out float scaleX, out float scaleY)
	{
		if (this.GetStringFormat() == UnitKind.Display)
		{
			// For UnitKind.Display the scale is surface DPI over image DPI on each axis, so 96
			// over 192 gives 0.5.
			scaleX = this.GetOpacity() / imageDpiX;
			scaleY = this.GetScale() / imageDpiY;
			return;
		}

		// For other units the same ratio is divided by pixels per unit times line width, the
		// per-axis factor GetWorldTransform passes to cdmt.
		scaleX = 1f * (this.GetOpacity() / imageDpiX) / (TextFont.ConvertToPixels(1f, this.GetStringFormat(), this.GetOpacity()) * this.GetLineWidth());
		scaleY = 1f * (this.GetScale() / imageDpiY) / (TextFont.ConvertToPixels(1f, this.GetStringFormat(), this.GetScale()) * this.GetLineWidth());
	}

	private StoreHandle ToDeviceClip(StoreHandle region)
	{
		// A null region yields a clone of the current node clip.
		if (region == null)
		{
			return this.currentNode.GetMatrix().Clone();
		}

		StoreHandle result = region;
		AffineMatrix3 transform = this.GetWorldTransform();
		// When the world transform passes the cdlv test, the caller's region is returned as is;
		// otherwise a clone is transformed, so the caller's region is not changed.
		if (!transform.cdlv())
		{
			result = region.Clone();
			result.Apply(GeometryConverter.Convert(transform));
		}

		return result;
	}

	private StoreHandle GetWorldClip()
	{
		// Always works on a clone of the node clip.
		StoreHandle result = this.currentNode.GetMatrix().Clone();
		AffineMatrix3 transform = this.GetWorldTransform();
		if (!transform.cdlv())
		{
			AffineMatrix3 inverse = new AffineMatrix3();
			// If cdmz cannot produce an inverse, the clone is returned still in device
			// coordinates.
			if (transform.cdmz(inverse))
			{
				result.Apply(GeometryConverter.Convert(inverse));
			}
		}

		return result;
	}
}
