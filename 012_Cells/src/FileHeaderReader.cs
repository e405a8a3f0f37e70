/// <summary>
/// Reads a length-prefixed tagged message, keeping field 1 as Title and field 2 as Version,
/// skipping other fields until field number 0.
/// </summary>
internal sealed class FileHeaderReader
{
	internal string Title;

	internal uint Version;

	internal void Read(ByteReader2 reader)
	{
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.FieldNumber)
			{
			default:
				reader.SkipField(token.WireType);
				break;
			case 0:
				return;
			case 1:
				Title = reader.ReadString();
				break;
			case 2:
				Version = reader.ReadVarUInt32();
				break;
			}
		}
	}
}
