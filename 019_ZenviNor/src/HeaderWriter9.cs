/// <summary>
/// Writes a ShortValuePair record as its first value and then its second; any other record type
/// makes the cast throw InvalidCastException.
/// </summary>
internal sealed class HeaderWriter9 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream)
	{
		ShortValuePair palette = (ShortValuePair)record;
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		writer.Write(palette.GetFirstValue());
		writer.Write(palette.GetSecondValue());
		return true;
	}
}
