using System.IO;

/// <summary>
/// Reads a line format into an item holder.
/// </summary>
internal sealed class ExtendedDataReader3 : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		ItemHolder holder = new ItemHolder(record);
		BinaryReader reader = new BinaryReader(stream);
		holder.SetItem((LineFormat)new StructuredReader().ReadEntity(reader));
		record = holder;
		return true;
	}
}
