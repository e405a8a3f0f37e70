/*
 * Uses the same eight-byte signature test as the other detector, with a different second constant.
 * ReadHeader takes a 32-bit length from stream offset 12 and reads that many bytes. It then checks
 * the first four of those bytes as a version before wrapping them in a SerializableDataBlock,
 * leaving the stream just past the data.
 */
#pragma warning disable
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Tag]
sealed class PsdSignatureDetector : IStreamProbe
{
	public bool IsValidHeader(StreamContainer container, int offset)
	{
		bool flag = false;
		byte[] header = new byte[8];
		if (container.Read(header) == 8)
		{
			int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
			int key = ByteOrderConverter.ReadInt32BigEndian(header, 4);
			flag = signature == 943868237 && 1668115571 == key;
		}
		return flag;
	}

	public ResourceBase ReadHeader(StreamContainer container, int offset)
	{
		container.Seek(8, SeekOrigin.Begin);
		int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(container, 8), 4);
		long position = container.Position;
		if (length < 0 || length > container.Length - position)
		{
			throw new PsdImageException("Resource block length is out of range.");
		}
		byte[] data = PsdIoHelpers.ReadBytes(container, length);
		// Seeking back rereads the data's first four bytes as the version, which must be 16, or 1
		// when exactly 16 bytes were read.
		container.Seek(position, SeekOrigin.Begin);
		int version = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(container, 4), 0);
		if (version != 16 && (version != 1 || data.Length != 16))
		{
			throw new PsdImageException(StringDecoder.DecodeString(312892485));
		}
		SerializableDataBlock block = new SerializableDataBlock(data);
		container.Seek(position + data.Length, SeekOrigin.Begin);
		return block;
	}
}
