/*
 * Writes a sized record's address, value and struct, then pads it to a fixed byte count.
 */
using System.IO;
internal sealed class SizedRecordWriter : RecordWriterBase2
{
	private readonly int size;

	internal SizedRecordWriter(int size)
	{
		this.size = size;
	}

	internal override void mUYiFd(Record3 d, BinaryWriter v)
	{
		SizedRecord record = (SizedRecord)(object)d;
		long position = v.BaseStream.Position;
		RecordSerializer.WriteCellAddress(((CapEntryBase)record).d(), v);
		v.Write(record.d());
		new StructWriter().mUYiFd(record.npl(), v);
		// The padding length is size minus the bytes written since the start, so size 20 after 14
		// bytes passes 6 to the padding writer.
		new PaddingWriter(this.size - (int)(v.BaseStream.Position - position)).mUYiFd(record.npm(), v);
	}
}
