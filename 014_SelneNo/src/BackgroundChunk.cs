/// <summary>
/// Represents a BG44 chunk of a DjVu image. ParseContent only records an offset taken from the
/// reader, and decoding happens later through a new reader that GetReader().bqny opens from that
/// offset and GetFlags(). GetChunkData decodes on first use into its own RasterFrameDecoder and
/// caches it, while ReadChunkInto fills a decoder supplied by the caller.
/// </summary>
[Configuration((FormatKind)1)]
internal sealed class BackgroundChunk : DjvuChunk
{
	[Serialized]
	private long dataOffset;

	[Serialized]
	private RasterFrameDecoder chunkData;

	[DefaultConstructor]
	private BackgroundChunk()
	{
	}

	public BackgroundChunk(ChunkReader reader, DjvuChunk parent, SelneNo.FileFormats.Djvu.DjvuImage image)
		: base(reader, parent, image)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes GetChunkType()
	{
		return SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes.BG44;
	}

	public RasterFrameDecoder GetChunkData()
	{
		// A failed load, or one with no reader, leaves the field null, so the next call tries to
		// load again.
		if (chunkData == null)
		{
			chunkData = LoadChunkData();
		}
		return chunkData;
	}

	private void SetChunkData(RasterFrameDecoder value)
	{
		// Comparing against GetChunkData triggers the lazy load first if the field is still null.
		if ((object)GetChunkData() != (object)value)
		{
			chunkData = value;
		}
	}

	public RasterFrameDecoder ReadChunkInto(RasterFrameDecoder decoder)
	{
		using (ChunkReader reader = GetReader().bqny(dataOffset, GetFlags()))
		{
			decoder.ReadFrame(reader);
		}
		return decoder;
	}

	protected override void ParseContent(ChunkReader reader)
	{
		// The bqng() value is saved as the offset, and that value plus GetFlags() is then passed
		// to bqnh.
		dataOffset = reader.bqng();
		reader.bqnh(reader.bqng() + GetFlags());
	}

	private RasterFrameDecoder LoadChunkData()
	{
		if (GetReader() == null)
		{
			return null;
		}
		using (ChunkReader reader = GetReader().bqny(dataOffset, GetFlags()))
		{
			RasterFrameDecoder decoder = new RasterFrameDecoder();
			try
			{
				decoder.ReadFrame(reader);
			}
			catch
			{
				// LoadChunkData swallows any exception from ReadFrame and reports it as a null
				// decoder, whereas ReadChunkInto lets such exceptions propagate.
				decoder = null;
			}
			return decoder;
		}
	}
}
