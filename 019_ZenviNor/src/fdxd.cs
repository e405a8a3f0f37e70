/*
 * Binary writers for two record types. SizedRecordWriter4 writes a key's first two parts and
 * passes the third part to RecordWriter13, and PointWriter3 writes a triple's three values in
 * order.
 */
using System.IO;

internal sealed class SizedRecordWriter4 : BinaryWritableBase
{
    private readonly int recordSize;

    internal SizedRecordWriter4(int size)
    {
        this.recordSize = size;
    }

    internal override void WriteTo(KindedBase item, BinaryWriter writer)
    {
        CompositeKey8 key = (CompositeKey8)item;
        writer.Write((uint)key.GetFirstPart());
        writer.Write((int)key.GetSecondPart());
        // The two 4-byte fields above use 8 bytes of the record size, and the nested writer
        // receives the rest.
        int remaining = this.recordSize - 8;
        new RecordWriter13(key.GetFirstPart(), remaining).WriteTo(key.GetThirdPart(), writer);
    }
}
internal sealed class PointWriter3 : BinaryWritableBase
{
	internal override void WriteTo(KindedBase item, BinaryWriter writer)
	{
		ValueTriple triple = (ValueTriple)item;
		writer.Write(triple.First());
		writer.Write(triple.Second());
		writer.Write(triple.Third());
	}
}
