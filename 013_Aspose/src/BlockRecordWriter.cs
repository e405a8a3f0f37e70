/*
 * Writes the shared header, then moves the stream forward lga() minus 8 bytes.
 */
using System.IO;

internal sealed class BlockRecordWriter : MetaWriterBase
{
	internal override bool WriteBody(FileHeader3 header, BinaryWriter writer)
	{
		MetaWriterBase.d(header, writer);
		int skip = header.lga() - 8;
		writer.BaseStream.Position += skip;
		return true;
	}
}
