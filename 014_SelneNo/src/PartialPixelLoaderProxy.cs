/*
 * A pixel loader decorator exposed as both the 32-bit and the 64-bit ARGB partial loader, built
 * around an inner 64-bit loader passed to the base. Process and Process64 both pack the proxy, the
 * part rectangle, the pixel array and the two start points into an argument array. Each then runs
 * the script from ScriptResourceLoader's resource stream on its shared engine, with an empty
 * string as the second argument.
 */
using SelneNo;

internal sealed class PartialPixelLoaderProxy : LoaderDecorator, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
	public PartialPixelLoaderProxy(RasterImage image, Rectangle rectangle, IPartialArgb64PixelLoader partialArgb64PixelLoader)
		: base(image, rectangle, partialArgb64PixelLoader)
	{
	}

	/// <summary>
	/// Casts the base's inner loader back to the 64-bit interface; the cast throws if the inner
	/// loader is of another type.
	/// </summary>
	private IPartialArgb64PixelLoader GetPartialRgba64PixelLoader()
	{
		return (IPartialArgb64PixelLoader)GetInnerLoader();
	}

	public override void Process(Rectangle part, int[] pixels, Point inPartStartPoint, Point inPixelsStartPoint)
	{
		// The slots follow the parameter order, with this proxy at index 0.
		object[] args = new object[5];
		args[0] = this;
		args[1] = part;
		args[2] = pixels;
		args[3] = inPartStartPoint;
		args[4] = inPixelsStartPoint;
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
	}

	public void Process64(Rectangle part, long[] pixels, Point inPartStartPoint, Point inPixelsStartPoint)
	{
		object[] args = new object[5];
		args[0] = this;
		args[1] = part;
		args[2] = pixels;
		args[3] = inPartStartPoint;
		args[4] = inPixelsStartPoint;
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
	}
}
