/*
 * Writes an item's count, then its items through the shared array writer.
 */
using System.IO;

internal sealed class RecordWriter16 : BinaryWritableBase
{
	internal override void WriteTo(KindedBase value, BinaryWriter writer)
	{
		ArrayBackedItem item = (ArrayBackedItem) value;
		writer.Write(item.GetCount());
		ArrayWriters.WriteUsfArray(writer, item.GetItems());
	}
}
