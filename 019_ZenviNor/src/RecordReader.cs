using System.IO;

/// <summary>
/// Reads a header record with its flags and offset
/// </summary>
internal sealed class RecordReader : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		HeaderRecord2 header = new HeaderRecord2(record);
		BinaryReader reader = new BinaryReader(stream);
		header.SetFlags(reader.ReadUInt16());
		// The offset field is present only when flags exceed 4, so the stream position depends on
		// this test.
		if (header.GetFlags() > 4u)
		{
			header.SetOffset(reader.ReadInt16());
		}

		record = header;
		return true;
	}
}
