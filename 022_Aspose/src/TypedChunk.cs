/// <summary>
/// A ChunkBase2 with the given offset and length; its name comes from the string table.
/// </summary>
internal sealed class TypedChunk : ChunkBase2
{
	internal TypedChunk(long offset, int length)
		: base(offset, length)
	{
	}

	internal override string ResourceName()
	{
		return StringTable.DecodeString(2109588290);
	}
}
