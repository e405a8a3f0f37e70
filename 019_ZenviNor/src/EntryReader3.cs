/*
 * Probe always returns false. Open reads a big-endian signature, chunk id and length, then reads
 * that many bytes into a PayloadChunk.
 */
using ZenviNor;

[StringValue]
internal sealed class EntryReader3 : IStreamProbe
{
	public bool Probe(StreamContainer stm, int version)
	{
		return false;
	}

	public ChunkDescriptor Open(StreamContainer stm, int version)
	{
		long position = stm.Position;
		int signature = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stm, 4L), 0);
		if (signature != 943868237 && signature != 943863348)
		{
			// An unknown signature rewinds to where the read began, so another reader can try the
			// same bytes.
			stm.Seek(position, SeekOrigin.Begin);
			return null;
		}
		int id = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stm, 4L), 0);
		PayloadChunk chunk = new PayloadChunk(signature, id);
		long dataLength;
		// Known ids under version 2 use an 8-byte length; every other case uses 4 bytes.
		if (ChunkDescriptor.IsKnownId(id) && version == 2)
		{
			dataLength = BigEndianConverter.ReadInt64BigEndian(PsdStreamHelper.ReadExactBytes(stm, 8L), 0);
		}
		else
		{
			dataLength = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stm, 4L), 0);
		}
		chunk.SetData(PsdStreamHelper.ReadExactBytes(stm, dataLength));
		return chunk;
	}
}
