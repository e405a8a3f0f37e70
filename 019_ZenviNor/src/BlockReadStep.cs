/*
 * Reads a record body after its header: an Int32 key, a UInt32 vertex count, then the points as
 * Int16 pairs when GetFlag14 is set, else as Single pairs. The finished record replaces the
 * caller's header through the ref parameter.
 */
using System.IO;

internal sealed class BlockReadStep : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		RecordBase2[] array = null;
		FillPolygonRecord record = new FillPolygonRecord(header);
		BinaryReader binaryReader = new BinaryReader(stream);
		record.SetKey(binaryReader.ReadInt32());
		record.SetVertexCount(binaryReader.ReadUInt32());
		if (stream.CanSeek)
		{
			// On a seekable stream the size is checked before any point is read. Example: 1000
			// eight-byte points need 8000 bytes left, or EndOfStreamException is thrown. The
			// product is taken in ulong, so it cannot wrap.
			ulong pointSize = record.GetFlag14() ? 4UL : 8UL;
			long remaining = stream.Length - stream.Position;
			if (remaining < 0 || (ulong)record.GetVertexCount() * pointSize > (ulong)remaining)
			{
				throw new EndOfStreamException();
			}
		}
		if (record.GetFlag14())
		{
			array = RecordArrayReaders.ReadInt16PairArray(record.GetVertexCount(), binaryReader);
		}
		else
		{
			array = RecordArrayReaders.ReadSinglePairArray(record.GetVertexCount(), binaryReader);
		}
		record.SetPoints(array);
		header = record;
		return true;
	}
}
