/*
 * Presents one rectangle of a raster canvas as a render target. The constructor registers the
 * surface with ContextRegistry against the canvas and keeps the previous target, and Detach
 * removes that registration. Each Draw lets the registered context draw first and then forwards
 * the call unchanged to the previous target. Size and bounds use the rectangle's dimensions, with
 * bounds placed at the origin.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;

internal sealed class DrawingSurface : IRenderOptions2, IViewportMetrics
{
	private readonly Rectangle bounds;

	private readonly RenderOptions6 options;

	private IRenderOptions2 target;

	public DrawingSurface(RasterCanvas image, Rectangle targetRect, IRenderOptions2 oldImage, RenderOptions6 callback)
	{
		bounds = targetRect;
		options = callback;
		Attach(image, oldImage);
	}

	public Size GetSize()
	{
		return new Size(bounds.Width, bounds.Height);
	}

	public Rectangle GetBounds()
	{
		return new Rectangle(0, 0, bounds.Width, bounds.Height);
	}

	public int GetDpiX()
	{
		return bounds.Width;
	}

	public int GetDpiY()
	{
		return bounds.Height;
	}

	public void Draw(Rectangle area, byte[] buffer, Point dstPoint, Point srcPoint)
	{
		ContextRegistry.Find(this).Draw(this, area, buffer, options, null);
		target.Draw(area, buffer, dstPoint, srcPoint);
	}

	public void Draw(Rectangle area, byte[] buffer, Point dstPoint, Point srcPoint, EntityAppearance appearance)
	{
		// The appearance argument is dropped, so both overloads take the same path.
		Draw(area, buffer, dstPoint, srcPoint);
	}

	public void Detach()
	{
		ContextRegistry.Unregister(this);
	}

	private void Attach(RasterCanvas image, IRenderOptions2 previous)
	{
		ContextRegistry.Register(this, image);
		target = previous;
	}
}
