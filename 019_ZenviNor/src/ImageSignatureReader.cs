/*
 * Recognizes a stream by two big-endian 32-bit values in its first eight bytes. Open reads and
 * discards bytes 8 to 11, then builds a FlagNode from bytes 12 to 15.
 */
using ZenviNor;
[StringValue]
internal sealed class ImageSignatureReader : IStreamProbe
{
	public bool Probe(StreamContainer streamContainer, int dataLength)
	{
		bool result = false;
		byte[] buffer = new byte[8];
		// A stream shorter than eight bytes is not recognized.
		if (streamContainer.Read(buffer) == 8)
		{
			int signature = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
			int resourceType = BigEndianConverter.ReadInt32BigEndian(buffer, 4);
			result = signature == 943868237 && resourceType == 1668047468;
		}
		return result;
	}

	public ChunkDescriptor Open(StreamContainer streamContainer, int dataLength)
	{
		streamContainer.Seek(8L, SeekOrigin.Begin);
		BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(streamContainer, 4L), 0);
		return new FlagNode(PsdStreamHelper.ReadExactBytes(streamContainer, 4L));
	}
}
