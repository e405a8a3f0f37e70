/// <summary>
/// Writes a DimensionsRecord as its width followed by its height.
/// </summary>
internal sealed class VectorWriter : EntityWriterBase
{
	internal override void WriteTo(System.IO.BinaryWriter writer, ShallowCloneable value)
	{
		DimensionsRecord dimensions = (DimensionsRecord)value;
		writer.Write(dimensions.GetWidth());
		writer.Write(dimensions.GetHeight());
	}
}
