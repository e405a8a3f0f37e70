/*
 * Replaces pixels equal to the key color (widened to Argb64) with the widened replacement color,
 * editing the caller's array in place. Then it forwards the array to the inner loader, or to
 * ProcessPartialRows if that loader lacks 64-bit support.
 */
using SelneNo;

internal sealed class PartialPixelLoader : Argb32ColorKeyLoader, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
	public PartialPixelLoader(int width, int height, IPartialArgb32PixelLoader pixelLoader) : base(width, height, pixelLoader)
	{
	}

	public void Process64(Rectangle rectangle, long[] pixels, Point point, Point point2)
	{
	    var keyColor64 = ColorConversion4.ToArgb64(keyColor);
	    for (var i = 0; i < pixels.Length; i++)
	    {
	        // Zero is matched as well, so fully transparent black pixels are recolored too.
	        if (pixels[i] == keyColor64 || pixels[i] == 0)
	        {
	            pixels[i] = ColorUtils.ArgbToWide(replacementColor);
	        }
	    }

	    if (innerLoader is IPartialArgb64PixelLoader pixelLoader64)
	    {
	        pixelLoader64.Process64(rectangle, pixels, point, point2);
	    }
	    else
	    {
	        PixelLoaderExtensions.ProcessPartialRows(this, rectangle, pixels, point, point2);
	    }
	}
}
