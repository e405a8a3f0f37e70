/*
 * Forces every ARGB pixel in the array to full alpha while keeping its colour bytes. The area and
 * point arguments are ignored.
 */
using Aspose.PSD;

internal sealed class OpaqueAlphaLoader : IPartialArgb32PixelLoader 
{
	
	public OpaqueAlphaLoader()
	{
	}
	
	public void Process(Rectangle area, int[] pixels, Point start, Point end)
	{
		for (int i = 0; i < pixels.Length; i++)
		{
			byte red = (byte) (pixels[i] >> 16);
			byte green = (byte) (pixels[i] >> 8);
			byte blue = (byte) pixels[i];
			pixels[i] = -16777216 | red << 16 | green << 8 | blue;
		}
	}
}
