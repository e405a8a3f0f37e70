/*
 * A single shared tracker whose notification methods, like the nested loader wrappers, do no work
 * of their own. Each packs itself and its call arguments, in parameter order, into an object array
 * and hands it with a resource stream to the shared script engine, so the script decides what
 * happens. The nested wrappers pair an image region with an inner loader, and the 64-bit one
 * reaches that loader through a cast.
 */
using SelneNo;
using System.Collections.Generic;

internal sealed class ImageLoadTracker
{
	/// <summary>
	/// The cache.
	/// </summary>
	private static readonly Dictionary<RasterImage, PointPair> cache = new Dictionary<RasterImage, PointPair>();

	/// <summary>
	/// The dictionary synchronization.
	/// </summary>
	private static readonly object syncRoot = new object();

	/// <summary>
	/// Created once when the type is initialised and returned by GetInstance.
	/// </summary>
	private static readonly ImageLoadTracker instance = new ImageLoadTracker();

	/// <summary>
	/// Gets the instance.
	/// </summary>
	public static ImageLoadTracker GetInstance()
	{
		return instance;
	}

	public void NotifyProgress(RasterImage image, int transparentColor)
	{
		// The script receives the tracker first, then the arguments in parameter order; the other
		// calls use the same layout.
		object[] args = { this, image, transparentColor };
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
	}

	public void NotifyLoad(RasterImage image, Rectangle area, IPartialArgb32PixelLoader loader)
	{
		object[] args = { this, image, area, loader };
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
	}

	public void NotifyRawLoad(RasterImage image, Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
	{
		object[] args = { this, image, area, rawDataSettings, loader };
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
	}

	/// <summary>
	/// Represents partial pixel loader
	/// </summary>
	private class TracingPixelLoader : BoundedRasterSource, IPartialArgb32PixelLoader
	{
		/// <summary>
		/// The loader itself
		/// </summary>
		protected readonly IPartialArgb32PixelLoader innerLoader;

		public TracingPixelLoader(RasterImage image, Rectangle area, IPartialArgb32PixelLoader loader) : base(image, area)
		{
			// Kept for the script, which gets this wrapper as its first argument; Process does not
			// call it directly.
			this.innerLoader = loader;
		}

		public void Process(Rectangle rectangle, int[] result, Point startPoint, Point endPoint)
		{
			object[] args = { this, rectangle, result, startPoint, endPoint };
			ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
		}
	}

	/// <summary>
	/// Hook of the 64-bpp loader
	/// </summary>
	private sealed class TracingArgb64PixelLoader : TracingPixelLoader, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
	{
		public TracingArgb64PixelLoader(RasterImage image, Rectangle area, IPartialArgb64PixelLoader loader) : base(image, area, loader)
		{
		}

		private IPartialArgb64PixelLoader GetInnerLoader64()
		{
			// The constructor passes a 64-bit loader to the base, so for instances it creates,
			// this cast matches the stored loader.
			return (IPartialArgb64PixelLoader)this.innerLoader;
		}

		public void Process64(Rectangle rectangle, long[] result, Point startPoint, Point endPoint)
		{
			object[] args = { this, rectangle, result, startPoint, endPoint };
			ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
		}
	}
}
