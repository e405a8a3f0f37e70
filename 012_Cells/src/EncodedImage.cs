/*
 * Wraps raw image bytes with a caller-supplied size as a PixelSource. Width and height come from
 * that size, depth is fixed at 8 with no transparency or palette, and CreateImage builds no Image,
 * returning null.
 */
using System.Drawing;

internal sealed class EncodedImage : PixelSource
{
	private Size size;

	public EncodedImage(byte[] imageBytes, Size size)
	{
		this.size = size;
		PixelData = imageBytes;
	}

	internal override Image CreateImage()
	{
		return null;
	}

	internal override int GetWidth()
	{
		return size.Width;
	}

	internal override int GetHeight()
	{
		return size.Height;
	}

	internal override int BitDepth => 8;

	internal override StorageKind CreateDescriptor()
	{
		return StorageKind.azje();
	}

	internal override bool HasTransparency()
	{
		return false;
	}

	internal override bool IsPaletted()
	{
		return false;
	}
}
