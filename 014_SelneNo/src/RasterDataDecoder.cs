/*
 * Turns the per-pixel byte groups returned by a ColorTransform into packed ints in dataBuffer. A
 * decoder built with a MemoryStream packs the four bytes straight into an int, with the first byte
 * highest. One built without it reads them as C, M, Y, K and writes opaque RGB. Row starts and
 * byte runs are passed on to the same transform.
 */
using SelneNo;
using System.IO;

internal sealed class RasterDataDecoder : PackedPixelReader
{
	private readonly ColorTransform colorTransform;

	private MemoryStream memoryStream;

	public RasterDataDecoder(int width, int height, int rowsPerStrip, Rectangle imageRect, ColorTransform byteBuffer)
		: base(width, height, rowsPerStrip, imageRect)
	{
		colorTransform = byteBuffer;
	}

	public RasterDataDecoder(MemoryStream memoryStream, int width, int height, int rowsPerStrip, Rectangle imageRect, ColorTransform byteBuffer)
		: base(width, height, rowsPerStrip, imageRect)
	{
		colorTransform = byteBuffer;
		this.memoryStream = memoryStream;
	}

	protected override void CopyPixels(object dataBuffer, ref int startPos, byte[] sourceData, int startSourcePos, int bytesCount, int pixelsToDecode)
	{
		int[] array = (int[])dataBuffer;
		// Only whether memoryStream is null matters here; its contents are not read.
		if (memoryStream != null)
		{
			for (int i = 0; i < pixelsToDecode; i++)
			{
				byte[] array2 = colorTransform.__n6e499eaf7821eee481fc6611(sourceData, ref startSourcePos);
				int num = array2[0] << 24;
				int num2 = array2[1] << 16;
				int num3 = array2[2] << 8;
				int num4 = array2[3];
				int num5 = num | num2 | num3 | num4;
				array[startPos++] = num5;
			}
			return;
		}
		for (int i = 0; i < pixelsToDecode; i++)
		{
			byte[] array2 = colorTransform.__n6e499eaf7821eee481fc6611(sourceData, ref startSourcePos);
			byte b = array2[0];
			byte b2 = array2[1];
			byte b3 = array2[2];
			byte b4 = array2[3];
			// This is the usual subtractive CMYK-to-RGB step. C 0 with K 51 gives 255 × 204 / 255
			// = 204 for red, and C or K at 255 gives 0.
			int num6 = (255 - b) * (255 - b4) / 255;
			int num7 = (255 - b2) * (255 - b4) / 255;
			int num8 = (255 - b3) * (255 - b4) / 255;
			int num9 = -16777216 | (num6 << 16) | (num7 << 8) | num8;
			array[startPos++] = num9;
		}
	}

	protected override void OnNewRow()
	{
		colorTransform.__nb081d2a52c5724a4753e150d();
	}

	protected override void OnPixelRun(byte[] destination, int pos, int count, int predictorType)
	{
		colorTransform.__n56b0a28815f46eacb260c2b0(destination, pos, count, predictorType);
	}
}
