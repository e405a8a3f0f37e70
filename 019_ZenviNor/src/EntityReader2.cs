using System.IO;

/// <summary>
/// Reads a record that holds an index
/// </summary>
internal sealed class EntityReader2 : RecordReader11
{
	protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
	{
		IndexHolder6 holder = new IndexHolder6(record);
		// Called for its side effect; the result is discarded.
		holder.GetFlags5();
		holder.SetIndex(reader.ReadInt32());
		record = holder;
		return true;
	}
}
