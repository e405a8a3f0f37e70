/// <summary>
/// Reads one length-prefixed record of tagged fields: field 1 fills Offset (a 64-bit varint cast to
/// int), field 2 fills Length, and field 3 fills Flag. Other fields are skipped by wire type, and
/// field number 0 ends the record.
/// </summary>
internal sealed class Header2
{
	internal int Offset;
	internal int Length;
	internal bool Flag;

	internal static Header2 Read(ByteReader2 reader)
	{
		Header2 header = new Header2();
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.FieldNumber)
			{
				case 0:
					return header;
				case 1:
					header.Offset = (int)reader.ReadVarInt64();
					continue;
				case 2:
					header.Length = reader.ReadVarInt32();
					continue;
				case 3:
					header.Flag = reader.ReadBool();
					continue;
			}
			reader.SkipField(token.WireType);
		}
	}
}
