/*
 * Unpacks 2-bit samples, four per byte from the high bits down, into one byte per sample. It then
 * hands the buffer to the wrapped loader with the same rectangle and points. Each row starts on a
 * fresh byte. With isLittleEndian the samples stay 0..3; otherwise each is scaled by 85, so 3
 * becomes 255.
 */
using System;

internal sealed class TwoBitRawLoader : Aspose.PSD.IPartialRawDataLoader
{
	private readonly Boolean isLittleEndian;
	private readonly Aspose.PSD.IPartialRawDataLoader cmykLoader;
	public TwoBitRawLoader(Boolean isLittleEndian,Aspose.PSD.IPartialRawDataLoader loader)
	{
		this.isLittleEndian = isLittleEndian;
		this.cmykLoader = loader;
	}
	public void Process(Aspose.PSD.Rectangle rectangle, Byte[] values, Aspose.PSD.Point point,Aspose.PSD.Point point2)
	{
		Process(rectangle, values, point, point2, null);
	}
	public void Process(Aspose.PSD.Rectangle rectangle, Byte[] values, Aspose.PSD.Point point,Aspose.PSD.Point point2, Aspose.PSD.LoadOptions loadOptions)
	{
		int currentShift, l;
		// Four samples per input byte bound the output; it is trimmed afterwards to the samples
		// written.
		Byte[] result = new Byte[values.Length * 4];
		int x, y, index;
		int width = rectangle.Width;
		bool isLittleEndian = this.isLittleEndian;

		index = 0;
		l = 0;
		for (x = 0; x < rectangle.Height; x++)
		{
			currentShift = 0;
			Byte @byte = 0;
			for (y = 0; y < width; y++)
			{
				if (currentShift <= 0)
				{
					@byte = values[index++];
					currentShift = 7;
				}
				// currentShift goes 7, 5, 3, 1, giving shifts 6, 4, 2 and 0; at -1 the next byte
				// is read.
				int sample = (@byte >> (currentShift - 1)) & 3;
				currentShift -= 2;
				if (isLittleEndian)
				{
					result[l++] = ((Byte)sample);
				}
				else
				{
					result[l++] = ((Byte)Math.Floor(((double)sample) * 85 + 0.5));
				}
			}
		}
		if (l < result.Length)
		{
			Array.Resize<Byte>(ref result, l);
		}
		cmykLoader.Process(rectangle,result,point,point2,loadOptions);
	}
}
