/// <summary>
/// Reads its four fields from a length-prefixed stream of tagged fields. Field 0 ends reading,
/// fields 1 and 2 are flags, 9 and 10 are strings, and any other field is skipped by its wire type.
/// </summary>
internal sealed class ShapeOptions2 {
	internal bool IsEnabled;

	internal bool IsLocked;

	internal string Title;

	internal string Description;

	internal void ReadFrom(ByteReader2 reader)
	{
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			int fieldNumber = token.FieldNumber;
			switch (fieldNumber)
			{
			case 0:
				return;
			case 1:
				IsEnabled = reader.ReadBool();
				break;
			case 2:
				IsLocked = reader.ReadBool();
				break;
			case 9:
				Title = reader.ReadString();
				break;
			case 10:
				Description = reader.ReadString();
				break;
			default:
				reader.SkipField(token.WireType);
				break;
			}
		}
	}
}
