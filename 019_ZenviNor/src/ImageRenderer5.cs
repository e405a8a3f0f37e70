/*
 * Renders a cached raster image's drawing into a DrawingCanvas through ViewportRenderer2, then
 * moves the non-empty items into a target node. The static Render methods do only that. DrawEntity
 * also builds a root node under the canvas field. It may add a background rectangle, then places
 * the rendered items in a content node whose transform ImageRenderer2.ApplyViewport sets from the
 * entity's size, position and viewBox.
 */
using ZenviNor;

/// <summary>
/// Renders a cached raster image onto a drawing canvas.
/// </summary>
internal sealed class ImageRenderer5 : ShapeCodecBase
{
	private readonly FillMode fillMode;

	private readonly CachedRasterImage image;

	private ToleranceValue canvas;

	private ArgbColor3 backgroundColor;

	public ImageRenderer5(CachedRasterImage image, FillMode fillMode)
	{
		backgroundColor = ArgbColor3.White;
		this.image = image;
		this.fillMode = fillMode;
	}

	public FillMode GetMode()
	{
		return fillMode;
	}

	public ToleranceValue GetCanvas()
	{
		return canvas;
	}

	public CachedRasterImage GetContext()
	{
		return image;
	}

	public static void Render(ContainerElement container, CachedRasterImage image, StreamContainer stream, RenderFlags flags)
	{
		CanvasBase renderedCanvas = Render(image, stream, flags);
		// Items are taken only after rendering, so the container receives just the non-empty ones.
		container.AddChild(renderedCanvas.TakeNonEmptyItems());
	}

	public static CanvasBase Render(CachedRasterImage image, StreamContainer stream, RenderFlags flags)
	{
		DrawingCanvas drawingCanvas = new DrawingCanvas(image.GetInnerImage());
		ViewportRenderer2 renderer = new ViewportRenderer2(image, drawingCanvas, flags);
		// PrepareView draws into drawingCanvas, which is then returned with its items.
		renderer.PrepareView();
		return drawingCanvas;
	}

	private void DrawEntity(WhiteColoredEntity entity, Rectangle bounds)
	{
		BitmapHeader6 header = image.GetInnerImage();
		VisitableNode2 root = new VisitableNode2();
		canvas.AddChild(root);
		Color background = entity.GetBackground();
		// Overwritten on each call with the entity's background, replacing the white set in the
		// constructor.
		backgroundColor = new ArgbColor3(background.ToArgb());

		// fill the background when it differs from the default white, or always when a solid fill is requested
		if ((fillMode == FillMode.Default && backgroundColor != ArgbColor3.White)
			|| (fillMode == FillMode.Solid && !backgroundColor.IsEmpty()))
		{
			ShapeGroup backgroundShape = ShapeGroup.FromBounds(new FloatRect(0f, 0f, canvas.GetScale(), canvas.GetOffset()));
			backgroundShape.SetFill(new SolidFill(backgroundColor));
			root.AddChild(backgroundShape);
		}

		VisitableNode2 content = new VisitableNode2();
		// Added to root after any background shape, so it comes after that shape among root's
		// children.
		root.AddChild(content);

		RectangleF viewBox = (RectangleF)header.GetViewport().GetBounds();
		if (image.GetInnerImage().GetHasMetadata())
		{
			// With metadata, the viewBox is moved to the origin and keeps its size.
			viewBox = new RectangleF(PointF.Empty, viewBox.Size);
		}

		RectangleF target = (RectangleF)image.GetInnerImage().GetViewport().Transform((RectangleF)bounds);
		DrawingCanvas drawingCanvas = new DrawingCanvas(image.GetInnerImage());
		DefaultValueHolder holder = entity as DefaultValueHolder;
		// Entities that are not a DefaultValueHolder render with default flags.
		RenderFlags flags = holder != null ? (RenderFlags)holder.GetCurrentValue() : default(RenderFlags);
		ViewportRenderer2 renderer = new ViewportRenderer2(image, drawingCanvas, flags);
		renderer.PrepareView();
		VisitableNode2 items = drawingCanvas.TakeNonEmptyItems();
		content.AddChild(items);
		ImageRenderer2.ApplyViewport(content, entity.GetWidth(), entity.GetHeight(), entity.GetPosX(), entity.GetPosY(), 96f, viewBox, target);

		// This correction and the viewBox shift above are exclusive: each image gets only one of
		// them, depending on GetHasMetadata().
		if (!image.GetInnerImage().GetHasMetadata())
		{
			if (drawingCanvas.GetRenderContext().GetTransform().GetOffsetX() != 0d || drawingCanvas.GetRenderContext().GetTransform().GetOffsetY() != 0d)
			{
				// drop the translation and keep the scale and rotation
				Transform2 transform = content.GetCurrent();
				content.SetCurrent(new Transform2(transform.GetM11(), transform.GetM12(), transform.GetM21(), transform.GetM22(), 0d, 0d));
			}
		}
	}
}
