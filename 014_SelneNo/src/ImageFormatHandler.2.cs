/*
 * Recognizes a format by its first eight bytes and builds a PackedRecord from eight bytes read at
 * offset 12.
 */
using SelneNo;

[Label]
internal sealed class ImageFormatHandler : ImageLoaderBase
{
	public ImageFormatHandler()
	{
	}

	public bool Recognize(StreamContainer stream, int formatHint)
	{
		bool result = false;
		byte[] header = new byte[8];
		// Fewer than eight bytes from the current position leave result false; otherwise both
		// big-endian words must equal the fixed values.
		if (stream.Read(header) == 8)
		{
			int first = BigEndianConverter.ReadBigEndianInt32(header, 0);
			int second = BigEndianConverter.ReadBigEndianInt32(header, 4);
			result = first == 943868237 && 1651665268 == second;
		}
		return result;
	}

	public ImageHeaderBase CreateImage(StreamContainer stream, int formatHint)
	{
		// Seeks from the beginning, so this does not depend on where Recognize left the stream.
		stream.Seek(12L, SeekOrigin.Begin);
		return new PackedRecord(PsdStrings.ReadBytes(stream, 8L));
	}
}
