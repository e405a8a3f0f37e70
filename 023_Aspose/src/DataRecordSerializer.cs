/// <summary>
/// Writes the shared part through EntryWriterBase.d, then the item's d() and lso() values with two
/// writers, and always returns true.
/// </summary>
internal sealed class DataRecordSerializer : EntryWriterBase
{
	internal override bool Serialize(ReadContext record, System.IO.BinaryWriter writer)
	{
		EntryWriterBase.d(record, writer);
		SerializedItem item = (SerializedItem)record;
		new BlockWriter3().WriteValue(writer, item.d());
		new BoundsWriter().WriteValue(writer, item.lso());
		return true;
	}

	public DataRecordSerializer() { }
}
