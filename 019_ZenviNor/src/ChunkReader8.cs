/*
 * Recognizes a stream by two big-endian 32-bit values in its first eight bytes, and reads the
 * length-prefixed chunk that follows them into a BlockHeader. Probe reads from the stream's
 * current position, while Open seeks to offset 8 itself.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed class ChunkReader8 : IStreamProbe
{
	public bool Probe(StreamContainer fileStream, int dataSize)
	{
		int num = 0;
		bool result = false;
		byte[] array = new byte[8];
		if (fileStream.Read(array) == 8)
		{
			int num2 = BigEndianConverter.ReadInt32BigEndian(array, 0);
			int num3 = BigEndianConverter.ReadInt32BigEndian(array, 4);
			if (num2 == 943868237)
			{
				num = num3;
				result = 1752524082 == num;
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	public ChunkDescriptor Open(StreamContainer fileStream, int dataSize)
	{
		fileStream.Seek(8L, SeekOrigin.Begin);
		// The length must fit in dataSize minus the 12 bytes already consumed. For example, a
		// dataSize of 100 allows at most 88.
		int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(fileStream, 4L), 0);
		if (length < 0 || (long)length > (long)dataSize - 12L)
		{
			throw new PsdImageException("Invalid chunk length: " + length);
		}
		return new BlockHeader(PsdStreamHelper.ReadExactBytes(fileStream, length));
	}
}
