/*
 * Reads the first box type, restores the stream position and then picks a reader: Colr gives
 * JpegLoader2, Uuid gives FormatDetector2, and anything else gives RawDataLoader.
 */
using System.IO;

internal static class StreamFormatDetector
{
	public static Jpeg2000BoxReader DetectReader(Stream stream)
	{
		long position = stream.Position;
		FormatSignature signature = Jpeg2000BoxReader.ReadBoxType(stream);
		stream.Position = position;
		switch (signature)
		{
		case FormatSignature.None:
			return new RawDataLoader();
		case FormatSignature.Colr:
			return new JpegLoader2();
		case FormatSignature.Uuid:
			return new FormatDetector2();
		default:
			return new RawDataLoader();
		}
	}
}
