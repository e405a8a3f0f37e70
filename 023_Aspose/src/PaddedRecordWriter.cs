/// <summary>
/// Writes the header, then moves the stream position forward by size minus eight without writing
/// those bytes, and always returns true; for example, size 20 skips 12.
/// </summary>
internal sealed class PaddedRecordWriter : EntryWriterBase
{
	internal override bool WriteEntry(ReadContext context, System.IO.BinaryWriter writer)
	{
		EntryWriterBase.WriteHeader(context, writer);
		int skip = (context.GetSize() - 8);
		writer.BaseStream.Position += skip;
		return true;
	}
}
