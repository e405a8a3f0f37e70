/*
 * A WMRM chunk that records where its payload starts during parsing and decodes it into a
 * GridLayout on first use, then caches the result.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;
using SelneNo.FileFormats.Djvu.DataChunks.Shapes;
using SelneNo.Shapes;
[Configuration(FormatKind.Binary)]
internal sealed class WmrmChunk : DjvuChunk
{
	[Serialized]
	private long dataOffset;

	[Serialized]
	private GridLayout wmrmData;

	[DefaultConstructor]
	WmrmChunk()
	{
	}

	public WmrmChunk(ChunkReader data, DjvuChunk parent, DjvuImage image)
		: base(data, parent, image)
	{
	}

	public override ChunkTypes GetChunkType()
	{
		return ChunkTypes.WMRM;
	}

	public GridLayout GetWmrmData()
	{
		if (wmrmData == null)
		{
			wmrmData = LoadWmrmData();
		}
		return wmrmData;
	}

	private void SetWmrmData(GridLayout value)
	{
		// Calling the getter first forces a load even when setting. Setting null clears the cache,
		// so the next read loads again.
		if (GetWmrmData() != value)
		{
			wmrmData = value;
		}
	}

	protected override void ParseContent(ChunkReader reader)
	{
		// The offset is taken before the GetFlags() span is passed on; LoadWmrmData later reopens
		// that same offset and span.
		dataOffset = reader.bqng();
		reader.bqnh(reader.bqng() + GetFlags());
	}

	private GridLayout LoadWmrmData()
	{
		using (ChunkReader reader = GetReader().bqny(dataOffset, GetFlags()))
		{
			GridLayout layout = new GridLayout();
			layout.Load(reader);
			return layout;
		}
	}
}
