using System.IO;

/// <summary>
/// Writes the four values of a bounds record.
/// </summary>
internal sealed class BoundsRecordWriter2 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		ShortQuad2 bounds = (ShortQuad2)record;
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(bounds.GetFirst());
		writer.Write(bounds.GetSecond());
		writer.Write(bounds.GetThird());
		writer.Write(bounds.GetFourth());
		return true;
	}
}
