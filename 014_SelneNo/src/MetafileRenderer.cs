/*
 * Walks a rendered page tree of pages, canvases, paths, figures, glyphs and images, and draws the
 * content into a PSD document. Starting a page arranges the layout, and ending it renders the
 * layout. Each canvas and each path calls canvasState.buim on entry and buin on exit, paired with
 * the SaveState and RestoreState hooks. Path geometry is passed to the path builder, which takes
 * the transform list from canvasState.buil before committing the shape. Glyphs go to a glyph
 * renderer built on the same canvasState. Images are loaded, transformed and pasted into a new
 * layer. Flush, SaveState and RestoreState are empty hooks for subclasses.
 */
using SelneNo;
using Aspose.Rendering;
using System;
using System.Linq;

internal class MetafileRenderer : RenderVisitor, IRenderer
{
	private readonly PsdImage2 document;

	private readonly ILayoutBuilder layoutBuilder;

	private readonly PathRenderer2 pathBuilder;

	/// <summary>
	/// This object is passed to the GlyphRenderer2 constructor, so the glyph renderer and this
	/// class share one state.
	/// </summary>
	private readonly LayerCollection canvasState;

	private readonly GlyphRenderer2 glyphRenderer;

	protected PsdImage2 GetDocument()
	{
		return this.document;
	}

	protected LayerCollection GetCanvasState()
	{
		return this.canvasState;
	}

	protected PathRenderer2 GetPathBuilder()
	{
		return this.pathBuilder;
	}

	public MetafileRenderer(PsdImage2 document, ILayoutBuilder layoutBuilder, LayerCollection canvasState)
	{
		this.document = document;
		this.layoutBuilder = layoutBuilder;
		this.pathBuilder = new PathRenderer2();
		this.canvasState = canvasState;
		this.glyphRenderer = new GlyphRenderer2(this.canvasState);
	}

	public override void BeginPage(GarmenixPage page)
	{
		base.BeginPage(page);
		// Arrange runs after the base call. EndPage calls Render on the same document once the
		// base EndPage has run.
		layoutBuilder.Arrange(document);
	}

	public override void EndPage(GarmenixPage page)
	{
		base.EndPage(page);
		this.layoutBuilder.Render(this.document);
	}

	public override void BeginCanvas(GarmenixCanvas canvas)
	{
		base.BeginCanvas(canvas);
		this.canvasState.buim(canvas);
		SaveState(canvas);
	}

	public override void EndCanvas(GarmenixCanvas canvas)
	{
		base.EndCanvas(canvas);
		this.canvasState.buin(canvas);
		RestoreState(canvas);
	}

	public override void BeginPath(GarmenixPath path)
	{
		this.canvasState.buim(path);
		SaveState(path);
		// Before each path starts, the path builder gets the layer returned by Measure as its
		// source.
		PsdLayer layer = layoutBuilder.Measure(document);
		GetPathBuilder().SetSourceDocument(layer);
		this.GetPathBuilder().BeginPath(path);
	}

	public override void EndPath(GarmenixPath path)
	{
		// The steps run in this order: the figures are ended, then transformed with the current
		// buil list, and only then committed. buin and RestoreState come last, mirroring the order
		// in BeginPath.
		GetPathBuilder().EndPath(path);
		GetPathBuilder().TransformFigures(this.GetCanvasState().buil());
		this.GetPathBuilder().CommitShape();
		this.GetCanvasState().buin(path);
		this.RestoreState(path);
	}

	public override void BeginFigure(GarmenixPathFigure figure)
	{
		GetPathBuilder().BeginFigure(figure);
	}

	public override void EndFigure(GarmenixPathFigure figure)
	{
		GetPathBuilder().EndFigure(figure);
	}

	public override void DrawSegment(GarmenixPolyLineSegment segment)
	{
		GetPathBuilder().DrawSegment(segment);
	}

	public override void DrawItem(BezierNode item)
	{
		GetPathBuilder().DrawItem(item);
	}

	public override void DrawGlyphs(GarmenixGlyphs glyphs)
	{
		// Glyphs get only the SaveState and RestoreState hooks; canvasState.buim and buin are not
		// called for them.
		SaveState(glyphs);
		glyphRenderer.Render(document, glyphs);
		RestoreState(glyphs);
	}

	public override void DrawShape(RasterImageNode shape)
	{
		// If drawing throws any exception, the draw is retried once with a clone whose source is
		// empty. An exception from that retry propagates to the caller.
		try
		{
			DrawImage(shape);
		}
		catch
		{
			DrawImage(RasterImageNode.CloneWithEmptySource(shape));
		}
	}

	public virtual void Flush()
	{
	}

	protected virtual void SaveState(IPathProvider state)
	{
	}

	protected virtual void RestoreState(IPathProvider state)
	{
	}

	private void DrawImage(RasterImageNode shape)
	{
		using (RasterImage source = (RasterImage)Image.Load(shape.GetSource()))
		{
			PsdLayer layer = GetDocument().AddNewLayer();
			Transform2D transform = new Transform2D();
			// The transform list must hold at least one entry. When it is empty, transforms[-1]
			// throws further down.
			Transform2D[] transforms = canvasState.buil().ToArray();
			int i;
			// The loop stops before the last transform, so only the outer transforms are combined
			// here. The last one is handled separately: its scale resizes the bitmap, and then it
			// is appended.
			for (i = 0; i < transforms.Length - 1; i++)
			{
				Transform2D matrix = transforms[i];
				transform.Multiply(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
			}
			AffineMatrix4 affine = new AffineMatrix4();
			affine.SetMatrix(new double[6]
			{
				transform.ScaleX,
				transform.ShearY,
				transform.ShearX,
				transform.ScaleY,
				transform.OffsetX,
				transform.OffsetY
			});
			if (affine.IsIdentity())
			{
				TransformedArgbLoader loader = new TransformedArgbLoader(affine.GetMatrix(), source.Width, source.Height);
				PartialLoaderAdapter target = new PartialLoaderAdapter(source, loader);
				RectangleTiler.ProcessRegion(source.Bounds, target, null);
				source.Resize(loader.Bounds().Width, loader.Bounds().Height, ResizeType.None);
				source.SaveArgb32Pixels(loader.Bounds(), loader.Pixels());
			}
			if (!(transforms[transforms.Length - 1].IsIdentity()))
			{
				// For example, a last transform with ScaleX 2 and ScaleY 0.5 turns a 100x50 source
				// into 200x25, with the sizes truncated to int.
				source.Resize((int)((double)source.Width * transforms[transforms.Length - 1].ScaleX), (int)((double)source.Height * transforms[transforms.Length - 1].ScaleY));
			}
			transform.Multiply(transforms[transforms.Length - 1], System.Drawing.Drawing2D.MatrixOrder.Append);
			System.Drawing.RectangleF targetBounds = transform.TransformRectangle(shape.GetBounds());
			// The layer must reach the source size plus the target offset. For a 200x25 source at
			// X 30, Y 10, that is 230x35, so a 100x100 layer grows to 230x100. The layer only ever
			// grows here.
			int requiredWidth = source.Bounds.Width + (int)targetBounds.X;
			int requiredHeight = source.Bounds.Height + (int)targetBounds.Y;
			if ((layer.Bounds.Width < requiredWidth || layer.Bounds.Height < requiredHeight))
			{
				layer.Resize(Math.Max(layer.Width, requiredWidth), Math.Max(layer.Bounds.Height, requiredHeight));
			}
			// The source pixels are copied to a rectangle the size of the source, offset by the
			// top-left corner of the transformed shape bounds.
			Rectangle rectangle = source.Bounds;
			Rectangle placement = GetTransformedBounds(shape, transform);
			rectangle.Offset(placement.X, placement.Y);
			layer.SaveArgb32Pixels(rectangle, source.LoadArgb32Pixels(source.Bounds));
		}
	}

	/// <summary>
	/// Transforms the four corners of the bounds and returns their integer bounding box.
	/// Coordinates are truncated toward zero.
	/// </summary>
	private Rectangle GetTransformedBounds(RasterImageNode shape, Transform2D transform)
	{
		System.Drawing.PointF[] corners = new System.Drawing.PointF[4]
		{
			shape.GetBounds().Location,
			new System.Drawing.PointF(shape.GetBounds().X + shape.GetBounds().Width, shape.GetBounds().Y),
			new System.Drawing.PointF(shape.GetBounds().X, shape.GetBounds().Y + shape.GetBounds().Height),
			new System.Drawing.PointF(shape.GetBounds().X + shape.GetBounds().Width, shape.GetBounds().Y + shape.GetBounds().Height)
		};
		transform.TransformPoints(corners);
		// The extreme starting values let the first corner set all four edges. For example, corner
		// x values of 2.9 and -1.2 truncate to 2 and -1, which gives left -1 and width 3.
		int left = int.MaxValue;
		int top = int.MaxValue;
		int right = int.MinValue;
		int bottom = int.MinValue;
		for (int i = 0; i < corners.Length; i++)
		{
			left = Math.Min(left, (int)corners[i].X);
			top = Math.Min(top, (int)corners[i].Y);
			right = Math.Max(right, (int)corners[i].X);
			bottom = Math.Max(bottom, (int)corners[i].Y);
		}
		return new Rectangle(left, top, right - left, bottom - top);
	}
}
