/*
 * Parses one resource block from a stream: a big-endian 4-byte signature that must match one of
 * two accepted values, then a 4-byte id, then a length, then that many data bytes. The length
 * takes 8 bytes when ResourceBase.IsPrimaryId accepts the id and version is 2, and 4 bytes
 * otherwise. A negative length, or one past the remaining data, throws.
 */
using SelneNo;

[Tag]
internal sealed class BlockLoader : IStreamProbe
{
	public bool IsValidHeader(StreamContainer stream, int version)
	{
		return false;
	}

	public ResourceBase ReadHeader(StreamContainer stream, int version)
	{
		long position = stream.Position;
		int chunkType = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
		if (chunkType != 943868237)
		{
			if (chunkType != 943863348)
			{
				// An unknown signature rewinds to the starting offset, so the stream is left as it
				// was found.
				stream.Seek(position, SeekOrigin.Begin);
				return null;
			}
		}
		int dataLength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
		KeyedBlock block = new KeyedBlock(chunkType, dataLength);
		long bytesCount;
		if (ResourceBase.IsPrimaryId(dataLength) && version == 2)
		{
			bytesCount = ByteOrderConverter.ReadInt64BigEndian(PsdIoHelpers.ReadBytes(stream, 8L), 0);
		}
		else
		{
			bytesCount = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
		}
		if (bytesCount < 0 || bytesCount > stream.Length - stream.Position)
		{
			throw new System.IO.InvalidDataException("Resource block length exceeds the remaining stream data.");
		}
		block.SetData(PsdIoHelpers.ReadBytes(stream, bytesCount));
		return block;
	}
}
