/*
 * Writes an ItemData record as four values in a fixed order; the BinaryWriter overload used
 * depends on each value's type.
 */
using System.IO;

internal sealed class ItemSerializer : ComponentSerializer
{
	public ItemSerializer()
	{
	}

	internal override void Serialize(RecordBase record, BinaryWriter writer)
	{
		var item = (ItemData) record;
		writer.Write(item.d());
		writer.Write(item.v());
		writer.Write(item.c());
		writer.Write(item.t());
	}
}
