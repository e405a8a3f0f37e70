/*
 * Decodes one element record from the stream into an ElementInfo built on the incoming record. It
 * reads three 16-bit fields, a flag word, an optional owner block, a name padded to an even byte
 * count and possibly a trailing index array, then replaces the caller's record with it.
 */
using System.IO;
using System.Text;
internal sealed class HeaderRecordReader4 : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		ElementInfo info = new ElementInfo(record);
		BinaryReader binaryReader = new BinaryReader(stream);
		info.SetKind(binaryReader.ReadInt16());
		info.SetLevel(binaryReader.ReadInt16());
		info.SetSlot(binaryReader.ReadInt16());
		info.SetHeader((RecordFlags)binaryReader.ReadUInt16());
		if ((info.GetHeader() & RecordFlags.HasBlock) == RecordFlags.HasBlock || (info.GetHeader() & RecordFlags.HasBlockReference) == RecordFlags.HasBlockReference)
		{
			info.SetOwner((Int16Bounds)new BlockReader3().ReadEntity(binaryReader));
		}
		// Pads to an even length, so a slot of 5 reads 6 bytes while only the first 5 are decoded
		// as the name.
		int length = info.GetSlot() + info.GetSlot() % 2;
		info.SetData(binaryReader.ReadBytes(length));
		info.SetName(Encoding.UTF8.GetString(info.GetData(), 0, (int)info.GetSlot()));
		long remaining = info.GetFlags() * 2u - (stream.Position - info.GetOffset());
		if (remaining > 0L)
		{
			// Indices are read only when the bytes left before GetFlags() * 2 past GetOffset()
			// hold exactly one Int16 per slot.
			if (remaining / 2L == info.GetSlot())
			{
				info.SetIndices(BinaryReadHelpers.ReadInt16Array(info.GetSlot(), binaryReader));
			}
		}
		record = info;
		return true;
	}
}
