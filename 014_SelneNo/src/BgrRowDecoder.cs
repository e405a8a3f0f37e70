/*
 * Decodes rows of three-byte blue, green, red pixels into packed ARGB32 values. Each row is read
 * from stride times its row index, and its pixels are written one after another into destination.
 */
using SelneNo;

internal sealed class BgrRowDecoder : BmpRasterImage
{
	public BgrRowDecoder(BmpImageHeader header, StreamContainer container, LoadOptions options) : base(header, container, null, options)
	{
	}

	public override void ConvertToArgb32(int[] destination, byte[] source, SelneNo.Rectangle area, int stride)
	{
		int target = 0;
		int width = area.Width;
		int height = area.Height;
		for (int i = 0; i < height; i++)
		{
			int offset = stride * i;
			for (int j = 0; j < width; j++)
			{
				byte blue = source[offset++];
				byte green = source[offset++];
				byte red = source[offset++];
				// ORing with 0xFF000000 makes every pixel opaque; for example, bytes 0x10, 0x20,
				// 0x30 give 0xFF302010.
				int argb = (int)(-16777216 | (uint)(red << 16 & 16711680) | (uint)(green << 8 & 65280) | blue & 255);
				destination[target++] = argb;
			}
		}
	}
}
