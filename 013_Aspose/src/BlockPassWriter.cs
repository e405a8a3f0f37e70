/// <summary>
/// Fetches pixel regions as bit-packed byte rows and passes them to a block writer. At construction
/// that writer is either the given target or, when BufferingPolicy requires it, a BufferedPassNode
/// wrapped around that target. WriteBlocks sends incoming data through WriteRepeatedScans.
/// AllocateBuffer, CopyRegion and WriteBlockRows are the overrides that size the row buffers, copy
/// fetched bits into them and send them on to the writer. Release flushes pending rows before it
/// disposes any BufferedPassNode, and then lets the base release.
/// </summary>
internal class BlockPassWriter : TiledBitmapLoader<byte[]>, IBlockWriter
{
    private IBlockWriter writer;
    private FrameEncoder encoder;

    public BlockPassWriter(TiffReadContext source, FrameEncoder encoder, TiffFieldSet rectangle, IBlockWriter target, bool useCache = false, int passCount = 0)
        : base(source, rectangle, null, useCache, passCount)
    {
        Initialize(source, rectangle, target, encoder);
        this.encoder = encoder;
    }

    public void WriteBlocks(TiffFieldSet rectangle, byte[] data, BlockCursor start, BlockCursor end) => WriteRepeatedScans(rectangle, data);

    public void WriteBlocks(TiffFieldSet rectangle, byte[] data, BlockCursor start, BlockCursor end, WriteProgress progress) => WriteBlocks(rectangle, data, start, end);

    protected override void Release()
    {
        // Pending rows are flushed first because they still go through writer, which is disposed
        // and set to null below.
        FlushPending();
        var buffered = writer as BufferedPassNode;
        if (buffered != null)
        {
            buffered.Dispose();
            writer = null;
        }

        base.Release();
    }

    protected override void CopyRegion(TiffFieldSet rectangle, byte[] from, TiffFieldSet toRectangle, byte[] to)
    {
        // Copying is only allowed when the fetched rectangle starts at the current region's top
        // row; any other start throws a CodecException.
        if (GetRegionTop() != rectangle.GetTop()) throw new CodecException(ResourceDecoder.GetString(-1300544193));

        TiffFieldSet bounds = fullRegion;
        long bitsPerPixel = encoder.GetOutputFormat().GetBitsPerPixel();
        // Row strides are counted in bits but kept to whole bytes, as BitsToBytes(width × bpp) ×
        // 8. A row of 10 pixels at 24 bpp is 240 bits, which is exactly 30 bytes, so its stride is
        // 240.
        long resultScanWidth = BitStream.BitsToBytes(bounds.GetWidth() * bitsPerPixel) * 8L;
        BitStream stream = new BitStream(from);
        long fetchedDataScanWidth = BitStream.BitsToBytes(rectangle.GetWidth() * bitsPerPixel) * 8L;
        TiffFieldSet overlap = TiffFieldSet.Intersect(rectangle, toRectangle);

        for (int y = overlap.GetTop(); y < overlap.GetBottom(); y++)
        {
            // This is the bit offset of the overlap's first pixel in the source. With a source top
            // of 4, left 0, stride 240 and 24 bpp, row 6 starting at x = 2 begins at 2 × 240 + 2 ×
            // 24 = 528.
            long sourceIndex = (y - rectangle.GetTop()) * fetchedDataScanWidth + (overlap.GetLeft() - rectangle.GetLeft()) * bitsPerPixel;
            stream.Position = sourceIndex;
            long outputIndex = (y - toRectangle.GetTop()) * resultScanWidth + (overlap.GetLeft() - toRectangle.GetLeft()) * bitsPerPixel;
            stream.CopyTo(to, outputIndex, overlap.GetWidth() * bitsPerPixel);
        }
    }

    protected override void WriteBlockRows(TiffFieldSet rectangle, byte[] data)
    {
        writer.WriteBlocks(rectangle, data, rectangle.GetStartCursor(), rectangle.GetEndCursor());
    }

    protected override byte[] AllocateBuffer(TiffFieldSet dataRectangle)
    {
        // The buffer holds one full-width row of the whole region, in bytes, for each row of the
        // requested rectangle.
        return new byte[BitStream.BitsToBytes(fullRegion.GetWidth() * encoder.GetOutputFormat().GetBitsPerPixel()) * dataRectangle.GetHeight()];
    }

    private void Initialize(TiffReadContext source, TiffFieldSet rectangle, IBlockWriter target, FrameEncoder encoder)
    {
        if (BufferingPolicy.IsRequired(source))
        {
            writer = new BufferedPassNode(source, rectangle, target, encoder);
            return;
        }

        writer = target;
    }
}
