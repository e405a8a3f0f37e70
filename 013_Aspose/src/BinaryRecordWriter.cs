/*
 * Writes a HeaderRecord4 state to the stream as its kind followed by its value, then returns true.
 */
using System.IO;

internal sealed class BinaryRecordWriter : HeaderWriterBase
{
	internal override bool WriteTo(StateBase state, Stream stream)
	{
		var record = (HeaderRecord4)state;

		var writer = new BinaryWriter(stream);

		writer.Write(record.GetKind());
		writer.Write(record.GetValue());

		return true;
	}
}
