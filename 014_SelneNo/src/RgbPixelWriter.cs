/*
 * Writes each pixel as three consecutive bytes in argument order; pixel 2 fills bytes 6, 7 and 8
 * of the buffer.
 */
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class RgbPixelWriter : DicomImageWriterBase
{
	public RgbPixelWriter(Stream a, RasterImage b, DicomOptions c)
		: base(a, b, c)
	{
	}

	[SpecialName]
	protected override int GetBytesPerPixel()
	{
		return 3;
	}

	protected override void WritePixel(int a, byte b, byte c, byte g, byte[] l)
	{
		int num = a * GetBytesPerPixel();
		l[num] = b;
		l[num + 1] = c;
		l[num + 2] = g;
	}
}
