/// <summary>
/// Draws renderTarget, converted by RasterHelpers.ToRaster, through the RenderBridge's Blit. It
/// maps sourceBounds onto targetBounds, with attributes cast to UnitKind. The setters store the
/// state Render reads, so they take effect only if set before rendering. With a clip path, the
/// rectangles are rounded here and the clip is passed on; otherwise RectangleConverter2 converts
/// them. The raster is disposed once the blit returns.
/// </summary>
internal class ImageRenderer : GraphicsRendererBase
{
	private ZenviNor.RectangleF targetBounds;

	private ZenviNor.RectangleF sourceBounds;

	private CadRasterImage2 renderTarget;

	private GraphicsUnit attributes;

	private GraphicsRecorder clipPath;

	public GraphicsRecorder GetClipPath()
	{
		return clipPath;
	}

	public void SetClipPath(GraphicsRecorder value)
	{
		clipPath = value;
	}

	public GraphicsUnit GetAttributes()
	{
		return attributes;
	}

	public void SetAttributes(GraphicsUnit value)
	{
		attributes = value;
	}

	public ZenviNor.RectangleF GetTargetBounds()
	{
		return targetBounds;
	}

	public void SetTargetBounds(ZenviNor.RectangleF value)
	{
		targetBounds = value;
	}

	public ZenviNor.RectangleF GetSourceBounds()
	{
		return sourceBounds;
	}

	public void SetSourceBounds(ZenviNor.RectangleF value)
	{
		sourceBounds = value;
	}

	public CadRasterImage2 GetRenderTarget()
	{
		return renderTarget;
	}

	public void SetRenderTarget(CadRasterImage2 value)
	{
		renderTarget = value;
	}

	protected override void Render(RasterCanvas graphics, RasterImage3 graphPath, RenderBridge renderingHints2D)
	{
		if (clipPath != null)
		{
			// Adding 0.5 before the int cast truncates toward zero. For non-negative values this
			// rounds to the nearest integer with halves going up, for example 10.5 becomes 11 and
			// 10.4 becomes 10.
			int left = (int)(sourceBounds.Left + 0.5);
			int top = (int)(sourceBounds.Top + 0.5);
			int width = (int)(sourceBounds.Width + 0.5);
			int height = (int)(sourceBounds.Height + 0.5);
			using Canvas2 texture = RasterHelpers.ToRaster(renderTarget);
			renderingHints2D.Blit(texture, new IntRectangle(left, top, width, height), (int)(targetBounds.Left + 0.5), (int)(targetBounds.Top + 0.5), (int)(targetBounds.Width + 0.5), (int)(targetBounds.Height + 0.5), (UnitKind)attributes, NodeAccessor.GetValueOrNull(clipPath));
		}
		else
		{
			using Canvas2 texture2 = RasterHelpers.ToRaster(renderTarget);
			renderingHints2D.Blit(texture2, RectangleConverter2.ConvertRectangleF(sourceBounds), RectangleConverter2.ConvertRectangleF(targetBounds), (UnitKind)attributes);
		}
	}
}
