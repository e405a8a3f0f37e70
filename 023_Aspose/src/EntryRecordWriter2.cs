/// <summary>
/// Serializes a record as a font: it casts the record to FontWrapper, writes its tag header, then
/// em size, size unit and style flags as uint, reserved value, length and family name.
/// </summary>
internal sealed class EntryRecordWriter2 : RecordWriterBase
{
	internal override void WriteRecord(Record3 record, System.IO.BinaryWriter writer)
	{
		FontWrapper font = (FontWrapper) record;
		BinaryWriteHelpers2.WriteTagHeader(((CacheKind)font).GetHeader(), writer);
		writer.Write(font.GetEmSize());
		writer.Write((uint)font.GetSizeUnit());
		writer.Write((uint)font.GetStyleFlags());
		writer.Write(font.GetReserved());
		writer.Write(font.GetLength());
		BinaryWriteHelpers.WriteUnicodeString(font.GetFamilyName(), writer);
	}
}
