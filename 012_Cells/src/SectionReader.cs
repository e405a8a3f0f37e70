/// <summary>
/// Reads a length-prefixed tagged message into a new instance, not this one: field 1 is parsed as
/// Root, other fields are skipped, and field number 0 ends the loop and returns the result.
/// </summary>
internal sealed class SectionReader
{
	internal Section5 Root;

	internal SectionReader ReadFrom(ByteReader2 reader)
	{
		SectionReader drawingGroup = new SectionReader();
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken recordInfo = reader.ReadTagWire();
			switch (recordInfo.FieldNumber)
			{
				case 1:
				{
					Section5 shapeContainer = new Section5();
					drawingGroup.Root = shapeContainer.ReadFrom(reader);
					break;
				}
				case 0:
				{
					return drawingGroup;
				}
				default:
				{
					reader.SkipField(recordInfo.Tag);
					break;
				}
			}
		}
	}
}
