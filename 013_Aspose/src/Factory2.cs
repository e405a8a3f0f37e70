/// <summary>
/// Builds a GammaChunk for the gAMA chunk type by reading one unsigned 32-bit gamma value from the
/// chunk data.
/// </summary>
internal sealed class Factory2 : ChunkFactoryBase
{
	public Factory2()
	{
	}

	public override ChunkType Kind
	{
		get
		{
			return ChunkType.gAMA;
		}
	}

	protected override BlockSerializerBase CreateNode(ChunkData data, int length)
	{
		GammaChunk chunk = new GammaChunk();
		chunk.SetGamma(data.ReadUInt32());
		return chunk;
	}
}
