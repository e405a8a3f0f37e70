/// <summary>
/// Parses a length-prefixed message into a new Section5: field 1 fills chunk, tag 0 ends the loop,
/// and any other field is skipped by its wire type.
/// </summary>
internal sealed class Section5
{
	internal Section5 ReadFrom(ByteReader2 reader)
	{
		Section5 section = new Section5();
		reader.ReadLengthPrefix();
		for (;;)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 0:
				return section;
			case 1:
				section.chunk = ChunkItem.bznm(reader);
				continue;
			}
			reader.SkipField(token.wireType);
		}
	}

	internal ChunkItem chunk;
}
