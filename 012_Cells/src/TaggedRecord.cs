internal sealed class TaggedRecord
{
	internal uint Offset;

	internal uint Size;

	internal Payload3 Payload;

	internal uint Checksum;

	/// <summary>
	/// Reads a length prefix, then fields until a token with field number 0. Unknown fields are skipped
	/// using the wire type, repeats overwrite, and absent fields stay zero or null.
	/// </summary>
	internal static TaggedRecord ReadFrom(ByteReader2 reader)
	{
		TaggedRecord record = new TaggedRecord();
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 0:
				return record;
			case 1:
				record.Offset = reader.ReadVarUInt32();
				break;
			case 2:
				record.Size = reader.ReadVarUInt32();
				break;
			case 3:
				record.Payload = Payload3.rof(reader);
				break;
			case 4:
				record.Checksum = reader.ReadVarUInt32();
				break;
			default:
				reader.SkipField(token.wireType);
				break;
			}
		}
	}
}
