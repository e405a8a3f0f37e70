/// <summary>
/// Reads a PNG hIST chunk as length / 2 unsigned 16-bit values into a UShortBlock; an odd length
/// such as 7 reads three values and leaves one byte.
/// </summary>
internal sealed class UInt16ArrayReader : PngChunk
{
	public sealed override ChunkKind GetChunkType()
	{
		return ChunkKind.hIST;
	}

	protected override ChunkBase ReadChunk(BigEndianStream stream, int length)
	{
		UShortBlock block = new UShortBlock();
		int count = length / 2;
		System.Collections.Generic.List<ushort> values = new System.Collections.Generic.List<ushort>();
		for (int i = 0; i < count; i++)
		{
			values.Add(stream.ReadUInt16());
		}
		block.SetValues(values.ToArray());
		return block;
	}
}
