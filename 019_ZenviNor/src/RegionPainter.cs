/*
 * Paints an element's text onto a canvas, rendering the text image when the element has none and
 * caching it on the element. Without extra render options, the cached image is passed through any
 * element effects and then blended into rect with the element's opacity and blend mode. With
 * options, the element draws itself.
 */
using System;
[StringValue]
internal sealed class RegionPainter : DrawingElementBase
{
	private readonly RenderOptions6 options;
	private readonly IRenderOptions2 renderOptions;
	public RegionPainter(ImageSource source, global::ZenviNor.Size size, RenderOptions6 options, IRenderOptions2 renderOptions)
		: base(source, size)
	{
		this.options = options;
		this.renderOptions = renderOptions;
	}
	public override void Draw(global::ZenviNor.Rectangle rect, RasterCanvas canvas, global::ZenviNor.Point srcPoint, global::ZenviNor.Point destPoint)
	{
		PaintRegion(rect, canvas, srcPoint, destPoint);
	}
	public void PaintRegion(global::ZenviNor.Rectangle rect, RasterCanvas canvas, global::ZenviNor.Point srcPoint, global::ZenviNor.Point destPoint)
	{
		DrawableObject element = (DrawableObject)GetContext();
		string value = element.GetText();
		// Text that is empty or only whitespace draws nothing.
		if (string.IsNullOrEmpty(value.Trim()))
		{
			return;
		}
		string[] array = value.Split('\r', '\u0003');
		if (array.Length == 0)
		{
			return;
		}
		RasterCanvas contents = element.GetContents();
		try
		{
			// The rendered image is stored on the element, so later calls reuse it instead of
			// rendering again.
			if (contents == null)
			{
				contents = new TextBlockRenderer(element, options).Render(false);
				element.SetContents(contents);
			}
			global::ZenviNor.Rectangle rectangle = new global::ZenviNor.Rectangle(element.GetLeft(), element.GetTop(), contents.GetDpiX(), contents.GetDpiY());
			// This intersects the element's box, the source window at srcPoint and rect. The
			// result is used only to decide whether anything overlaps.
			global::ZenviNor.Rectangle rect2 = global::ZenviNor.Rectangle.Intersect(global::ZenviNor.Rectangle.Intersect(rectangle, new global::ZenviNor.Rectangle(srcPoint.X, srcPoint.Y, GetSize().Width, GetSize().Height)), rect);
			if (renderOptions == null)
			{
				if (!rect2.IsVisible)
				{
					return;
				}
				IRegionFiller endBrush = new PixelBlender.ChannelCompositor(contents, element, TextBlockRenderer.transparentArgb, new int[rect.Width * rect.Height], rect);
				PlotItemBase[] effects = PixelBlender.RenderPipeline.GetEffects(element);
				MemoryRasterImage rasterImage = null;
				try
				{
					// With effects, the compositor output is first written through the effect
					// pipeline into a temporary image over rect, and that image then replaces it
					// as the source.
					if (effects.Length != 0)
					{
						rasterImage = new MemoryRasterImage(canvas, rect);
						IBoundsAware image = PixelBlender.RenderPipeline.BuildPipeline(endBrush, rasterImage, rect, effects);
						TileWriter2.WriteTiles(rect, image, null);
						endBrush = rasterImage;
					}
					CompositeRenderer brush = new CompositeRenderer(new IRegionFiller[2]
					{
						new ImageBlender(endBrush, rect, element.GetOpacity(), element.GetBlendMode(), default(global::ZenviNor.Point), true),
						new OffsetRenderer((ILayoutWriter)canvas)
					});
					RectangleDrawer paint = new RectangleDrawer(canvas, brush);
					TileWriter2.WriteTiles(rect, paint, null);
					return;
				}
				finally
				{
					if (rasterImage != null)
					{
						rasterImage.Dispose();
					}
				}
			}
			global::ZenviNor.Rectangle rect3 = new global::ZenviNor.Rectangle(element.GetLeft(), element.GetTop(), contents.GetDpiX(), contents.GetDpiY());
			element.Render(rect3, options, renderOptions);
		}
		catch (global::System.Exception)
		{
			// Clearing the cache and disposing the image before rethrowing keeps a possibly broken
			// image from being reused. An image that is already disposed is ignored.
			element.SetContents(null);
			if (contents != null)
			{
				try
				{
					contents.Dispose();
				}
				catch (ObjectDisposedException)
				{
				}
			}
			throw;
		}
	}
}
