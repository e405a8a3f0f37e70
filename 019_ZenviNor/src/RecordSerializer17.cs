/*
 * Writes a RecordValue as its coded handle, index, key as uint, target bounds, source as int and
 * length; a reader must consume them in this order.
 */
using System.IO;
internal sealed class RecordSerializer17 : BinaryWritableBase
{
	internal override void WriteTo(KindedBase item, System.IO.BinaryWriter writer)
	{
		RecordValue value = (RecordValue)item;
		ArrayWriters2.WriteCodedValue(value.GetHandle(), writer);
		writer.Write(value.GetIndex());
		writer.Write((uint)value.GetKey());
		new BoundsWriter2().WriteTo(value.GetTarget(), writer);
		writer.Write((int)value.GetSource());
		writer.Write(value.GetLength());
	}
}
