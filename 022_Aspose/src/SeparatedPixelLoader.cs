/*
 * Loads stream pixels as CMYK by splitting each 32-bit pixel into four bytes. Stream detection
 * defers to StreamHelper.IsCompressedData.
 */
using Aspose.PSD;

internal sealed class SeparatedPixelLoader : StreamPixelLoader
{
	public SeparatedPixelLoader(System.IO.Stream stream, Aspose.PSD.LoadOptions resouceLoadOptions, Rectangle originalImageRectangle, bool isDoNotNeedCreatePixelArray) : base(stream, resouceLoadOptions, originalImageRectangle, isDoNotNeedCreatePixelArray)
	{
	}

	protected override PixelDataFormat GetPixelFormat()
	{
		return Aspose.PSD.PixelDataFormat.Cmyk;
	}

	protected override byte[] ReadPixelBytes(int[] pixels)
	{
		byte[] array = new byte[pixels.Length * this.GetPixelFormat().ChannelsCount];
		for (int i = 0; i < pixels.Length; i++)
		{
			// Bytes go out most significant first. For example, pixel 0x11223344 at index i fills
			// array[4i..4i+3] with 0x11, 0x22, 0x33 and 0x44.
			array[4 * i] = (byte)(pixels[i] >> 24);
			array[4 * i + 1] = (byte)(pixels[i] >> 16);
			array[4 * i + 2] = (byte)(pixels[i] >> 8);
			array[4 * i + 3] = (byte)pixels[i];
		}
		return array;
	}

	protected override bool ProbeStream(System.IO.Stream stream)
	{
		return StreamHelper.IsCompressedData(stream);
	}
}
