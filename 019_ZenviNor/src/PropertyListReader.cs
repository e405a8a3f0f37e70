using System.IO;

/// <summary>
/// Reads a brush record into a context holder.
/// </summary>
internal sealed class PropertyListReader : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		ContextHolder4 holder = new ContextHolder4(record);
		BinaryReader reader = new BinaryReader(stream);
		holder.SetContext((BrushFactory2)new BrushRecordReader().ReadEntity(reader));
		record = holder;
		return true;
	}
}
