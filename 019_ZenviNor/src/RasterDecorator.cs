/*
 * Wraps another IRenderOptions2 as a pixel sink. WritePixels checks that the bounds, stride and
 * buffer size agree. It then lets the canvas's cached renderer and this instance's registered
 * context process the data, and passes the data to the innermost sink that is not a
 * RasterDecorator. The context is registered at construction and unregistered on release.
 */
using System;
using ZenviNor;

internal sealed class RasterDecorator : DisposableObject, IRenderOptions2
{
	private readonly IRenderOptions2 inner;

	private readonly RasterCanvas canvas;

	private readonly RenderOptions6 options;

	public RasterDecorator(RasterCanvas canvas, RenderOptions6 parameters, IRenderOptions2 inner)
	{
		if (parameters == null)
		{
			throw new ArgumentNullException("parameters");
		}
		this.inner = inner;
		this.canvas = canvas;
		options = parameters;
		RegisterContext();
	}

	public void WritePixels(Rectangle bounds, byte[] data, Point p1, Point p2)
	{
		if (data == null)
		{
			throw new ArgumentNullException("data");
		}
		// p1 must be the top-left corner of bounds, and p2 the exclusive bottom-right corner.
		if (p1 != bounds.Location)
		{
			throw new ArgumentOutOfRangeException("p1", "Bounds and parameters must be congruent.");
		}
		if (p2 != new Point(bounds.Right, bounds.Bottom))
		{
			throw new ArgumentOutOfRangeException("p2", "Bounds and parameters must be congruent.");
		}
		// left is the byte holding the first pixel, and num is the bytes one row spans. For
		// example, at 4 bits per pixel with Left 3 and Right 10, left is 1 and num is 4, covering
		// bytes 1 to 4.
		int left = bounds.Left * options.GetExportSettings().GetBitsPerPixel() / 8;
		int num = (bounds.Right * options.GetExportSettings().GetBitsPerPixel() - 1) / 8 + 1 - left;
		if (options.GetChannelCount() < num)
		{
			throw new ArgumentOutOfRangeException("parameters.Line.StrideBytes", "Parameters object passed to method contain stride that is too small, it should be at least equal to " + num + " bytes.");
		}
		// The buffer must hold stride × height bytes, except that a single row needs only num
		// bytes.
		int num2 = options.GetChannelCount() * bounds.Height;
		if (bounds.Height == 1)
		{
			num2 = num;
		}
		if (data.Length < num2)
		{
			throw new ArgumentOutOfRangeException("data", "Buffer objects passed to method has too short length, it should be at least of " + num2 + " elements length.");
		}
		// The renderer is looked up by the canvas hash XOR the shared key's hash. When none is
		// found, Draw receives a null filter.
		RenderCache2 filter = RendererCache.GetRenderer(canvas, canvas.GetHashCode() ^ RendererCache.SharedKey.GetHashCode());
		if (filter != null)
		{
			filter.WritePacked(data, bounds, options);
		}
		ContextRegistry.Find(this).Draw((IViewportMetrics)canvas, bounds, data, options, filter);
		IRenderOptions2 next = inner;
		// Nested decorators are skipped, so only the innermost sink receives the pixels.
		while (next is RasterDecorator decorator)
		{
			next = decorator.inner;
		}
		next.WritePixels(bounds, data, p1, p2);
	}

	public void WritePixels(Rectangle bounds, byte[] data, Point p1, Point p2, EntityAppearance appearance)
	{
		// The appearance is ignored.
		WritePixels(bounds, data, p1, p2);
	}

	protected override void ReleaseManagedResources()
	{
		ContextRegistry.Unregister(this);
		base.ReleaseManagedResources();
	}

	private void RegisterContext()
	{
		ContextRegistry.Register(this, canvas);
	}
}
