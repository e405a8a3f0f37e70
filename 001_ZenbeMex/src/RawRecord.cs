/*
 * Record that keeps its payload as raw bytes, reading GetDataLength() bytes in and writing the
 * same array back out.
 */
using System.IO;

internal sealed class RawRecord : RecordBase
{
	private byte[] data;

	internal RawRecord(int tagCategory, int tag)
		: base(tagCategory, tag)
	{
	}

	internal override void ReadData(BinaryReader reader)
	{
		data = reader.ReadBytes(GetDataLength());
	}

	internal override void WriteData(BinaryWriter writer)
	{
		writer.Write(data);
	}
}
