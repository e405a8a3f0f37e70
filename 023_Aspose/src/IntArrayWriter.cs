/*
 * Encodes int pixels under a 32-bit CMYK colour space, writing each pixel as four bytes with the
 * most significant byte first. It accepts only streams for which StreamHelper3.IsFormatA returns
 * true.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class IntArrayWriter : ImageEncoderBase2
{
	public IntArrayWriter(Stream stream, DecodeOptions options, ImageRegion region, bool leaveOpen) : base(stream, options, region, leaveOpen)
	{
	}

	[SpecialName]
	protected override PixelFormat2 GetColorSpace()
	{
		return PixelFormat2.GetCmyk32();
	}

	/// <summary>
	/// Output always starts at buffer index 0, whatever the value of start, so the buffer needs
	/// count*4 bytes. For example, pixel 0x11223344 becomes 11 22 33 44.
	/// </summary>
	protected override byte[] PackPixels(int[] pixels, int start, int count, byte[] buffer)
	{
		byte[] result = buffer;
		int position = 0;
		for (int i = start; i < start + count; i++)
		{
			int pixel = pixels[i];
			result[position++] = (byte)(pixel >> 24);
			result[position++] = (byte)(pixel >> 16);
			result[position++] = (byte)(pixel >> 8);
			result[position++] = (byte)pixel;
		}
		return result;
	}

	protected override bool IsStreamSupported(Stream stream)
	{
		return StreamHelper3.IsFormatA(stream);
	}
}
