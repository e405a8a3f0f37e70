/*
 * Writes a SectionRecord2 as the common header, then its header brush, then its checksum value.
 */
using System.IO;

internal sealed class ResultRecordSerializer : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(record, writer);
		SectionRecord2 section = (SectionRecord2)record;
		new BrushWriter2().WriteTo(writer, section.GetHeader());
		writer.Write(section.GetChecksum());
		// The entries array follows only when the checksum is above zero, so a zero value ends the
		// record.
		if (section.GetChecksum() > 0u)
		{
			ArrayWriters.WriteGgoArray(writer, section.GetEntries());
		}
		return true;
	}
}
