internal sealed partial class FrameBuffer
{
    private FrameBuffer.FrameState state;

    private Buffer2 source;

    private ChunkBuffer<byte> chunks;

    private byte[][] rows;

    private int channels;

    private int index;

    private int count;

    /// <summary>
    /// Fields other than source stay null or zero when d is not valid, so later code cannot assume
    /// chunks or rows exist.
    /// </summary>
    public FrameBuffer(Buffer2 d, bool e)
    {
        source = d;
        if (d.IsValid)
        {
            channels = d.Channels;
            // With e set, chunked storage is filled from d at once; otherwise rows sized by Width
            // times Height and channels are allocated but not loaded from d.
            if (e)
            {
                chunks = BufferFactory.CreateChunked(d.Width * d.Height, ArrayFactory.GetRowSize(d.BitDepth, channels));
                chunks.Load(d);
            }
            else
            {
                rows = BufferFactory.CreateRows(d.Width * d.Height, channels);
            }
        }
    }
}
