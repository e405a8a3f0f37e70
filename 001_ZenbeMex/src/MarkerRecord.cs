/// <summary>
/// Hands a fixed three-byte signature to the source on construction, and writes it tagged Marker.
/// </summary>
internal sealed class MarkerRecord : ChunkBase
{
	private readonly byte[] signature = new byte[]{80, 71, 80};

	public MarkerRecord(ISourceRecord source)
	{
		source.csih(this.signature);
	}

	public override void WriteTo(BlockStreamWriter writer)
	{
		writer.WriteTaggedBytes(ChunkKind2.Marker, this.signature);
	}
}
