/*
 * Gives IndexedList3, created with argument 2, one BinaryRecord6 read from the reader per record.
 */
using System.IO;

internal sealed class HvlRecordReader : IndexedList3<BinaryRecord6>
{
	internal HvlRecordReader()
		: base(2)
	{
	}

	protected override IBinarySerializable ReadRecord(BinaryReader reader)
	{
		return new BinaryRecord6(reader);
	}
}
