/*
 * Writes the record's d, v, c and t values in that fixed order.
 */
using System.IO;

internal sealed class HeaderWriter3 : RecordWriterBase
{
	public HeaderWriter3() { }

	internal override void WriteFields(Record3 record, BinaryWriter writer)
	{
		var r = ((ByteArray)record);
		writer.Write(r.d());
		writer.Write(r.v());
		writer.Write(r.c());
		writer.Write(r.t());
	}
}
