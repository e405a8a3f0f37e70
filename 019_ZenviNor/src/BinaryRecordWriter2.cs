/*
 * Serializes a ShapeRecord in a fixed order: coded handle, scale, source and target as uint,
 * start, length, then the Unicode label. A value that is not a ShapeRecord throws
 * InvalidCastException.
 */
using System.IO;

internal sealed class BinaryRecordWriter2 : BinaryWritableBase
{
	internal override void WriteTo(KindedBase value, BinaryWriter writer)
	{
		ShapeRecord record = (ShapeRecord)value;
		ArrayWriters2.WriteCodedValue(record.GetHandle(), writer);
		writer.Write(record.GetScale());
		writer.Write((uint)record.GetSource());
		writer.Write((uint)record.GetTarget());
		writer.Write(record.GetStart());
		writer.Write(record.GetLength());
		BinaryArrayHelper.WriteUnicodeString(record.GetLabel(), writer);
	}
}
