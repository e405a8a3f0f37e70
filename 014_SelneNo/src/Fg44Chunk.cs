/*
 * Represents an FG44 chunk of a DjVu image whose RasterFrameDecoder is built lazily. ParseContent
 * only stores the reader's bqng value as dataOffset and calls bqnh with bqng plus GetFlags(). The
 * first GetWavelet call opens a reader through bqny from that offset, decodes one frame into a new
 * decoder and caches it for later calls.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Binary)]
internal sealed class Fg44Chunk : DjvuChunk
{
    [Serialized]
    private long dataOffset;

    [Serialized]
    private RasterFrameDecoder wavelet;

    [DefaultConstructor]
    private protected Fg44Chunk()
    {
    }

    public Fg44Chunk(ChunkReader reader, DjvuChunk parent, DjvuImage image) : base(reader, parent, image)
    {
    }

    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.FG44;
    }

    public RasterFrameDecoder GetWavelet()
    {
        if (wavelet == null)
        {
            wavelet = LoadWavelet();
        }
        return wavelet;
    }

    public void SetWavelet(RasterFrameDecoder value)
    {
        // GetWavelet runs before the comparison, so setting a value on a chunk not yet loaded
        // first decodes and caches the stored data.
        if (GetWavelet() != value)
        {
            wavelet = value;
        }
    }

    protected override void ParseContent(ChunkReader reader)
    {
        dataOffset = reader.bqng();
        reader.bqnh(reader.bqng() + GetFlags());
    }

    private RasterFrameDecoder LoadWavelet()
    {
        using (ChunkReader chunkStream = GetReader().bqny(dataOffset, GetFlags()))
        {
            RasterFrameDecoder decoder = new RasterFrameDecoder();
            decoder.ReadFrame(chunkStream);
            return decoder;
        }
    }
}
