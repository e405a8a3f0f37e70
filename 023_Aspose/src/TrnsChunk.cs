/// <summary>
/// PNG transparency chunk.
/// </summary>
internal sealed class TrnsChunk : global::PngChunk
{	
	public TrnsChunk() : base() 
	{
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	public override global::NodeKind2 GetChunkType() 
	{
		return global::NodeKind2.tRNS;
	}
	
	/// <summary>
	/// Allocates a byte array of the declared chunk length, fills it through reader.KziFd and
	/// returns it wrapped in a PaletteChunk2.
	/// </summary>
	protected override global::ChunkData CreateReaderWithLength(global::BigEndianReader2 reader, int length) 
	{
		global::PaletteChunk2 chunk = new global::PaletteChunk2();
		chunk.d(new byte[length]);
		reader.KziFd(chunk.d(), 0, chunk.d().Length);
		return chunk;
	}
}
