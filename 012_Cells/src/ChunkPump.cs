/// <summary>
/// Reads a length prefix, then skips fields until a tag with field number 0; Chunks is never
/// assigned here.
/// </summary>
internal sealed class ChunkPump
{
	internal DataRecord[] Chunks;

	internal void Drain(ByteReader2 reader)
	{
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			if (token.fieldNumber == 0)
			{
				break;
			}
			reader.SkipField(token.wireType);
		}
	}
}
