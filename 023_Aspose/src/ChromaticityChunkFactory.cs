/// <summary>
/// Builds a cHRM chunk from eight 32-bit integers read in fixed order: white point, then red, green
/// and blue, two values each, paired into an Extent; length is ignored.
/// </summary>
internal sealed class ChromaticityChunkFactory : PngChunk
{
	[System.Runtime.CompilerServices.SpecialName]
	public override NodeKind2 GetChunkType()
	{
		return NodeKind2.cHRM;
	}

	protected override ChunkData CreateReaderWithLength(BigEndianReader2 reader, int length)
	{
		ChromaticityChunk obj = new ChromaticityChunk();
		obj.SetWhitePoint(new Extent(reader.ReadInt32(), reader.ReadInt32()));
		obj.SetRedPoint(new Extent(reader.ReadInt32(), reader.ReadInt32()));
		obj.SetGreenPoint(new Extent(reader.ReadInt32(), reader.ReadInt32()));
		obj.SetBluePoint(new Extent(reader.ReadInt32(), reader.ReadInt32()));
		return obj;
	}
}
