/*
 * Recognises a stream by a fixed 8-byte signature, then opens it as a FlagRecord built from the
 * bytes that follow. Probe reads from the stream's current position, while Open always seeks back
 * to offset 8 first.
 */
using ZenviNor;

[StringValue]
internal sealed class SignatureReader : IStreamProbe
{
	public bool Probe(StreamContainer stream, int options)
	{
		bool result = false;
		byte[] array = new byte[8];
		// A short read leaves the result false; otherwise both big-endian words must equal the
		// fixed constants.
		if (stream.Read(array) == 8)
		{
			int num = BigEndianConverter.ReadInt32BigEndian(array, 0);
			int num2 = BigEndianConverter.ReadInt32BigEndian(array, 4);
			result = num == 943868237 && 1802398575 == num2;
		}
		return result;
	}

	public ChunkDescriptor Open(StreamContainer stream, int options)
	{
		stream.Seek(8L, SeekOrigin.Begin);
		// Reading this 4-byte value only moves the stream forward, so the FlagRecord is built from
		// bytes 12 to 15.
		BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
		return new FlagRecord(PsdStreamHelper.ReadExactBytes(stream, 4L));
	}
}
