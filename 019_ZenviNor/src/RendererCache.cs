/*
 * Keeps one RenderCache2 per IViewportMetrics in a static dictionary, guarded by a lock on that
 * dictionary. GetRenderer returns the entry, creating it on first use, only when key equals the
 * metrics hash XOR the AccessKey hash; otherwise it returns null. RenderRegion pushes pixels into
 * the renderer with bypass turned off and sets bypass back to true in finally. The update itself
 * runs outside the lock.
 */
using System.Collections.Generic;

internal static class RendererCache
{
	private static readonly Dictionary<IViewportMetrics, RenderCache2> renderers = new Dictionary<IViewportMetrics, RenderCache2>();

	public static object AccessKey = new object();

	public static RenderCache2 RenderRegion(RasterCanvas canvas, ZenviNor.Rectangle bounds, int[] pixels, int key)
	{
		RenderCache2 renderer = GetRenderer(canvas, key);
		if (renderer != null)
		{
			renderer.SetBypassCache(false);
			try
			{
				renderer.UpdateInts(bounds, pixels);
			}
			finally
			{
				renderer.SetBypassCache(true);
			}
		}
		return renderer;
	}

	public static RenderCache2 GetRenderer(IViewportMetrics metrics, int key)
	{
		RenderCache2 renderer = null;
		lock (renderers)
		{
			// AccessKey is a fresh object whose hash can differ from run to run, so callers must
			// compute the key from the live field rather than store it.
			if (key == (metrics.GetHashCode() ^ AccessKey.GetHashCode()))
			{
				if (renderers.ContainsKey(metrics))
				{
					renderer = renderers[metrics];
				}
				else
				{
					renderer = new RenderCache2(metrics);
					renderers[metrics] = renderer;
				}
			}
		}
		return renderer;
	}

	public static void Evict(IViewportMetrics metrics)
	{
		lock (renderers)
		{
			if (renderers.ContainsKey(metrics))
			{
				renderers.Remove(metrics);
			}
		}
	}
}
