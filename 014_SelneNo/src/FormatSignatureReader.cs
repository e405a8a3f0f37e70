/*
 * Detects a format by an 8-byte signature, then reads the length-prefixed payload that follows it
 * into an IntValueRecord.
 */
using System.IO;
using SelneNo;

[TagAttribute]
internal sealed class FormatSignatureReader : IStreamProbe
{
	public bool IsValidHeader(StreamContainer stream, int size)
	{
		bool result = false;
		byte[] array = new byte[8];
		if (stream.Read(array) == 8)
		{
			int num = ByteOrderConverter.ReadInt32BigEndian(array, 0);
			int num2 = ByteOrderConverter.ReadInt32BigEndian(array, 4);
			// Both big-endian words must equal the fixed constants; a read of fewer than 8 bytes
			// is rejected.
			result = num == 943868237 && 1819896164 == num2;
		}
		return result;
	}

	public ResourceBase ReadHeader(StreamContainer stream, int size)
	{
		stream.Seek(8L, SeekOrigin.Begin);
		int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
		// Negative lengths and lengths past the bytes remaining in the stream are rejected before
		// the buffer is read.
		if (length < 0 || length > stream.Length - stream.Position)
		{
			throw new InvalidDataException();
		}
		return new IntValueRecord(PsdIoHelpers.ReadBytes(stream, length));
	}
}
