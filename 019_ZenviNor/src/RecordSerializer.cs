using System.IO;
using System.Text;

internal sealed class RecordSerializer : CollectionWriterBase
{
	internal override void WriteBinary(BinaryWriter writer, RecordBase7 item)
	{
		EntityRecord2 record = (EntityRecord2)item;
		writer.Write(record.GetLevel());
		writer.Write(record.GetIndex());
		writer.Write(record.GetCount());
		writer.Write(record.GetOffset());
		writer.Write(record.GetLength());
		writer.Write(record.GetFlag());
		writer.Write(record.GetMode());
		writer.Write(record.GetKind());
		// These four values are narrowed to one byte each, so anything above 255 loses its high
		// bits.
		writer.Write((byte)record.GetColor());
		writer.Write((byte)record.GetLineType());
		writer.Write((byte)record.GetWeight());
		writer.Write((byte)record.GetStyle());
		writer.Write(record.GetExtra().ToRaw());
		// The label is written into a fixed 64-byte block, 32 UTF-16 characters; a shorter label
		// leaves zero bytes, a longer one is cut to 32 characters.
		byte[] array = new byte[64];
		Encoding.Unicode.GetBytes(record.GetLabel(), 0, System.Math.Min(record.GetLabel().Length, 32), array, 0);
		writer.Write(array);
	}
}
