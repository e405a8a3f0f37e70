/*
 * Renders page shapes and images into one bitmap canvas and maps page coordinates to canvas pixels
 * through pageTransform. Each Measure or Layout call looks up the VisitorItem for its index, taken
 * from the list passed to Fill or from a render-and-cache default. Depending on that item it
 * paints a cached node, skips, draws, or draws and then captures the drawn area as an encoded
 * image node. The canvas, its graphics and the painter are created lazily on the first draw.
 * Changes reported through the ICollectionEditor methods collect in a ChangeTracker and are
 * painted onto the canvas before each new draw, so Paint must create the tracker before those
 * methods or any drawing run.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;

internal abstract class MathImageRenderer : IPainter2, ICollectionEditor, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly PageImageInfo pageInfo;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ILayoutContext layoutContext;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Size canvasSize;

	/// <summary>
	/// Maps the page bounds onto the rectangle from the origin to canvasSize; it is fixed at
	/// construction.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly AffineMatrix pageTransform;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Bitmap2 canvas;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GraphicsScope canvasGraphics;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Painter painter;

	/// <summary>
	/// Created by Paint; it collects appended, removed and replaced nodes until FlushPending paints
	/// and resets them.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ChangeTracker tracker;

	/// <summary>
	/// Per-index items set by Fill; while it is null, every index gets a default item.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IndexedList<VisitorItem> overrides;

	protected MathImageRenderer(PageImageInfo pageInfo, Size size, ILayoutContext layoutContext)
	{
		this.pageInfo = pageInfo;
		this.layoutContext = layoutContext;
		// The size is clamped before the transform is built, so the mapping targets the clamped
		// canvas.
		canvasSize = ClampSize(size);
		pageTransform = AffineMatrix.CreateRectMapping(this.pageInfo.GetBounds(), new RectangleF(default(PointF), canvasSize));
	}

	protected virtual void DisposeResources(bool disposing)
	{
		// Disposes the graphics before the bitmap it draws on and nulls both, so a later
		// EnsureCanvas call creates them again.
		if (disposing)
		{
			if (canvasGraphics != null)
			{
				canvasGraphics.Dispose();
				canvasGraphics = null;
			}
			if (canvas != null)
			{
				canvas.Dispose();
				canvas = null;
			}
		}
	}

	public void Dispose()
	{
		DisposeResources(disposing: true);
		GC.SuppressFinalize(this);
	}

	public abstract bool Toggle(BlendMode mode, bool enabled);

	public abstract bool Contains(ItemKind3 kind);

	public void Paint(ISuspendListener listener, IGeometry geometry)
	{
		// Each call replaces the tracker with a new one bound to the page bounds, the listener and
		// the geometry, which drops any changes still pending.
		tracker = new ChangeTracker(pageInfo.GetBounds(), listener, geometry);
	}

	private void EnsureCanvas()
	{
		// Returns early while a canvas exists, so the graphics source and render settings are
		// built once per canvas.
		if (canvas != null)
		{
			return;
		}
		canvas = new Bitmap2(canvasSize.Width, canvasSize.Height, 72f, 72f);
		canvasGraphics = new GraphicsScope(canvas);
		GraphicsSource graphicsSource = new GraphicsSource(layoutContext.Clone());
		graphicsSource.SetRenderQuality(RenderQuality.High);
		RenderSettings renderSettings = new RenderSettings();
		// Drawing uses clipping, high render quality, no smoothing, nearest-neighbour
		// interpolation and grid-fit anti-aliased text.
		renderSettings.Set(usingClip: true);
		renderSettings.Set(SmoothingMode.None);
		renderSettings.Set(InterpolationMode.NearestNeighbor);
		renderSettings.Set(TextRenderingHint.AntiAliasGridFit);
		painter = new Painter(NullLogger2.Instance, graphicsSource, renderSettings);
	}

	private static Size ClampSize(Size size)
	{
		// Raises each side to at least 50 pixels, then halves both sides while
		// ByteTransform.ExceedsLimit reports the size too large. For example, 30x20 becomes 50x50,
		// and integer halving keeps the aspect ratio only roughly.
		int width = Math.Max(size.Width, 50);
		int height = Math.Max(size.Height, 50);
		while (ByteTransform.ExceedsLimit(width, height))
		{
			width /= 2;
			height /= 2;
		}
		return new Size(width, height);
	}

	public LayoutNode2 Measure(ImageRegion region, RectangleF bounds, int index)
	{
		VisitorItem item = GetItem(bounds, index);
		// UseCached paints the cached node and returns it; Skip and Render return null;
		// RenderAndCache draws and then returns a snapshot of the item's bounds taken from the
		// canvas.
		switch (item.GetAction())
		{
		case RenderAction.UseCached:
			PaintNode(item.GetCachedNode());
			return item.GetCachedNode();
		case RenderAction.Skip:
			return null;
		case RenderAction.Render:
			DrawImage(region, bounds, index);
			return null;
		case RenderAction.RenderAndCache:
			DrawImage(region, bounds, index);
			return CaptureImage(item);
		default:
			return null;
		}
	}

	public LayoutNode2 Layout(DrawingShape shape, ItemKind3 kind, int index)
	{
		// The shape's bounds are computed before the lookup because both the default item and the
		// pixel rectangle depend on them.
		RectangleF bounds = new BoundsCalculator().GetBounds(shape);
		VisitorItem item = GetItem(bounds, index);
		switch (item.GetAction())
		{
		case RenderAction.UseCached:
			PaintNode(item.GetCachedNode());
			return item.GetCachedNode();
		case RenderAction.Skip:
			return null;
		case RenderAction.Render:
			DrawShape(shape, bounds, kind, index);
			return null;
		case RenderAction.RenderAndCache:
			DrawShape(shape, bounds, kind, index);
			return CaptureImage(item);
		default:
			return null;
		}
	}

	private void DrawShape(DrawingShape shape, RectangleF bounds, ItemKind3 kind, int index)
	{
		Rectangle rectangle = ToPixelRect(bounds);
		// An empty pixel rectangle skips everything, including canvas creation and painting of
		// pending changes.
		if (!rectangle.IsEmpty)
		{
			EnsureCanvas();
			// Pending tracked changes are painted first so that the new shape is drawn after them.
			FlushPending();
			using Bitmap2 image = RenderShape(shape, rectangle);
			ImageCompositor.Draw(image, canvas, rectangle, kind);
		}
	}

	private Bitmap2 RenderShape(DrawingShape shape, Rectangle bounds)
	{
		Bitmap2 image = new Bitmap2(bounds.Width, bounds.Height, 72f, 72f);
		using GraphicsScope graphics = new GraphicsScope(image);
		AffineMatrix mapping = AffineMatrix.CreateRectMapping(bounds, new RectangleF(0f, 0f, image.GetWidth(), image.GetHeight()));
		// Appends the page-to-canvas mapping and then the canvas-to-image mapping to the shape's
		// own first matrix, so page coordinates land in the small image's pixels; this alters the
		// shape passed in.
		shape.GetFirst().Multiply(pageTransform, MatrixOrder.Append);
		shape.GetFirst().Multiply(mapping, MatrixOrder.Append);
		painter.Draw(shape, graphics);
		return image;
	}

	private void DrawImage(ImageRegion region, RectangleF bounds, int index)
	{
		Rectangle rectangle = ToPixelRect(bounds);
		if (!rectangle.IsEmpty)
		{
			EnsureCanvas();
			FlushPending();
			using Bitmap2 image = LoadImage(region.ToBytes(), region.SourceBounds(), rectangle.Size, region.GetFormat(), region.IsFlippedX(), region.IsFlippedY());
			ImageCompositor.Draw(image, canvas, rectangle, region.GetFormat());
		}
	}

	private Rectangle ToPixelRect(RectangleF bounds)
	{
		return PixelMapper.ToPixelRect(bounds, pageTransform, canvasSize);
	}

	private static Bitmap2 LoadImage(byte[] data, Rectangle source, Size size, BlendMode format, bool flipX, bool flipY)
	{
		// Returns null for an unsupported format, missing data or an ImageLoadException. Otherwise
		// it returns the decoded bitmap itself when CanUseDirectly holds, or copies the source
		// rectangle into a new bitmap of the target size with the flips applied and disposes the
		// decoded one.
		if (!IsSupportedFormat(format) || data == null)
		{
			return null;
		}
		try
		{
			Bitmap2 image = new Bitmap2(data);
			if (CanUseDirectly(image, source, size, flipX, flipY))
			{
				return image;
			}
			using (image)
			{
				Bitmap2 scaled = new Bitmap2(size.Width, size.Height, 72f, 72f);
				image.CopyTo(source, scaled, new Rectangle(0, 0, size.Width, size.Height), flipX, flipY);
				return scaled;
			}
		}
		catch (ImageLoadException)
		{
			return null;
		}
	}

	private static bool CanUseDirectly(Bitmap2 image, Rectangle source, Size size, bool flipX, bool flipY)
	{
		// Direct use requires a source rectangle covering the whole image at exactly the target
		// size, no flips, and an image that reports itself compatible.
		return source.X == 0 && source.Y == 0 && source.Width == image.GetWidth() && source.Height == image.GetHeight() && size == source.Size && !flipX && !flipY && image.IsCompatible();
	}

	private static bool IsSupportedFormat(BlendMode format)
	{
		switch (format)
		{
		case BlendMode.Png:
		case BlendMode.Jpeg:
		case BlendMode.Bmp:
		case BlendMode.Gif:
		case BlendMode.Tiff:
			return true;
		default:
			return false;
		}
	}

	private ImageNode2 CaptureImage(VisitorItem item)
	{
		// Copies the item's pixel area from the canvas into a new bitmap and saves it to a memory
		// stream. The bytes become an ImageNode2 at the item's page location and size; empty pixel
		// bounds give null.
		Rectangle rectangle = ToPixelRect(item.GetBounds());
		if (rectangle.IsEmpty)
		{
			return null;
		}
		Bitmap2 image = new Bitmap2(rectangle.Width, rectangle.Height, 72f, 72f);
		try
		{
			CopyRegion(rectangle, image);
			MemoryStream memoryStream = new MemoryStream();
			try
			{
				image.Save(memoryStream);
				return new ImageNode2(item.GetBounds().Location, item.GetBounds().Size, memoryStream.ToArray());
			}
			finally
			{
				((IDisposable)memoryStream)?.Dispose();
			}
		}
		finally
		{
			((IDisposable)image)?.Dispose();
		}
	}

	private VisitorItem GetItem(RectangleF bounds, int index)
	{
		if (overrides != null)
		{
			// The default item is built even when an override exists for the index.
			return overrides.GetOrDefault(index, CreateDefaultItem(bounds, index));
		}
		return CreateDefaultItem(bounds, index);
	}

	private static VisitorItem CreateDefaultItem(RectangleF bounds, int index)
	{
		VisitorItem item = new VisitorItem();
		// The default renders and caches, carrying the given bounds and index with its flag set to
		// true.
		item.Set(RenderAction.RenderAndCache);
		item.Set(bounds);
		item.Set(index);
		item.Set(val: true);
		return item;
	}

	public void Fill(IndexedList<VisitorItem> items)
	{
		overrides = items;
	}

	private void CopyRegion(Rectangle source, Bitmap2 target)
	{
		canvas.CopyTo(source, target, new Rectangle(0, 0, target.GetWidth(), target.GetHeight()), false, false);
	}

	private void PaintNode(LayoutNode2 node)
	{
		EnsureCanvas();
		GroupShape4 group = new GroupShape4(null);
		// The group carries the page transform so the node is drawn in canvas pixels.
		group.Transform(pageTransform);
		group.AppendChild(node);
		painter.Draw(group, canvasGraphics);
	}

	private void FlushPending()
	{
		// Paints the tracker's collected changes onto the canvas and then clears them; the tracker
		// must already have been set by Paint.
		PaintNode(tracker.GetChanges());
		tracker.Reset();
	}

	void ICollectionEditor.Reset()
	{
		// Clears pending changes and swaps in a blank bitmap of the same size with new graphics;
		// the painter built by EnsureCanvas is kept.
		tracker.Reset();
		if (canvas != null)
		{
			int width = canvas.GetWidth();
			int height = canvas.GetHeight();
			canvasGraphics.Dispose();
			canvas.Dispose();
			canvas = new Bitmap2(width, height);
			canvasGraphics = new GraphicsScope(canvas);
		}
	}

	void ICollectionEditor.Append(LayoutNode2 node)
	{
		tracker.Append(node);
	}

	void ICollectionEditor.Remove(LayoutNode2 node)
	{
		tracker.Remove(node);
	}

	void ICollectionEditor.Replace(LayoutNode2 node)
	{
		tracker.Replace(node);
	}
}
