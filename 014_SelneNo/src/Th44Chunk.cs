/*
 * Decodes a DjVu TH44 chunk lazily. ParseContent only records where the body starts and steps past
 * it. GetChunkData later rereads that many bytes into a RasterFrameDecoder, and GetRaster decodes
 * it once and caches the raster for later calls.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Full)]
internal sealed class Th44Chunk : DjvuChunk
{
	[Serialized]
	private long m_offset;

	[Serialized]
	private RasterFrameDecoder m_waveletData;

	[Serialized]
	private DjvuRaster m_result;

	[DefaultConstructor]
	private protected Th44Chunk()
	{
	}

	public Th44Chunk(ChunkReader reader, DjvuChunk parent, DjvuImage image)
		: base(reader, parent, image)
	{
	}

	public override ChunkTypes GetChunkType()
	{
		return ChunkTypes.TH44;
	}

	public RasterFrameDecoder GetChunkData()
	{
		if (m_waveletData == null)
		{
			m_waveletData = GetWritableData();
		}
		return m_waveletData;
	}

	public DjvuRaster GetRaster()
	{
		if (m_result == null)
		{
			m_result = GetChunkData().DecodeImage().ToRaster();
		}
		return m_result;
	}

	protected override void ReleaseManagedResources()
	{
		// Only the raster is disposed here; the decoder stays cached.
		if (m_result != null)
		{
			m_result.Dispose();
			m_result = null;
		}
		base.ReleaseManagedResources();
	}

	protected override void ParseContent(ChunkReader reader)
	{
		m_offset = reader.GetPosition();
		// Advances the reader by GetFlags() bytes so the body is skipped without being decoded.
		reader.SetPosition(reader.GetPosition() + GetFlags());
	}

	private RasterFrameDecoder GetWritableData()
	{
		// The sub-reader covers GetFlags() bytes from m_offset and is disposed once the decoder
		// has read its frame.
		using (ChunkReader reader = GetReader().ReadBytes(m_offset, GetFlags()))
		{
			RasterFrameDecoder decoder = new RasterFrameDecoder();
			decoder.ReadFrame(reader);
			return decoder;
		}
	}
}
