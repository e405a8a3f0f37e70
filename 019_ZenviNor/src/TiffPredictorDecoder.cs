/*
 * Decodes TIFF sample data through a decoder built lazily on the first call to either decoding
 * overload and reused by every later call. Rows go into a PredictorRowSink that groups them into
 * blocks on a BlockBitWriter over the first call's view. Whichever overload runs first decides the
 * decoder: the int overload uses CreateDecoder, and the byte overload uses CreateFallbackDecoder
 * with its options. After that, the view passed in is not used. ReleaseResources disposes and
 * clears the decoder, so the next call builds a fresh decoder, writer and sink.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
using System;

internal sealed partial class TiffPredictorDecoder : PaletteRowEncoder
{
    private PredictorRowSink rowSink;
    int sampleWidth;
    private int rowCount;
    private bool isBigEndian;
    private TiffPredictor predictor;
    private int bitsPerSample;
    private int samplesPerPixel;
    private TiffDecoderBase decoder;

    public int GetSampleWidth()
    {
        var self = this;
        return
            self
                .sampleWidth;
    }
    public void SetSampleWidth(int value)
    {
        sampleWidth =
            value;
    }
    public int GetRowCount()
    {
        var self = this;
        return
            self
                .rowCount;
    }
    public void SetRowCount(int value)
    {
        rowCount =
            value;
    }
    public bool GetIsBigEndian()
    {
        var self = this;
        return
            self
                .isBigEndian;
    }
    public void SetIsBigEndian(bool value)
    {
        isBigEndian =
            value;
    }
    public TiffPredictor GetPredictor()
    {
        var self = this;
        return
            self
                .predictor;
    }
    public void SetPredictor(TiffPredictor value)
    {
        predictor =
            value;
    }
    public int GetBitsPerSample()
    {
        var self = this;
        return
            self
                .bitsPerSample;
    }
    public void SetBitsPerSample(int value)
    {
        bitsPerSample =
            value;
    }
    public int GetSamplesPerPixel()
    {
        var self = this;
        return
            self
                .samplesPerPixel;
    }
    public void SetSamplesPerPixel(int value)
    {
        samplesPerPixel =
            value;
    }
    public override void __nbf22d352ad9ca62eb44abbf9(int[] data, Rectangle area, IPanelView view)
    {
        if (decoder == null)
        {
            decoder =
                CreateDecoder(
                    bteq(), bteo(), btep(), btfd(), __n2fd4cb2ae67081967a5de205());
            // rowCount is read only here, so SetRowCount must come before the first decode, or
            // after ReleaseResources, to take effect.
            var writer = new BlockBitWriter(view, rowCount);
            writer.bmnp();
            rowSink =
                new PredictorRowSink(writer, btep(),
                    btfd());
        }
        decoder.Decode(data, rowSink);
    }
    public override void __nbf22d352ad9ca62eb44abbf9(byte[] data, Rectangle area, IPanelView view, RenderOptions6 options)
    {
        if (decoder == null)
        {
            decoder =
                CreateFallbackDecoder(
                    bteq(), bteo(), btep(), btfd(), options, __n2fd4cb2ae67081967a5de205());
            var writer = new BlockBitWriter(view, rowCount);
            writer.bmnp();
            rowSink =
                new PredictorRowSink(writer, btep(),
                    btfd());
        }
        decoder.Decode(data, rowSink);
    }
    protected override void ReleaseResources()
    {
        if (decoder != null)
        {
            decoder.Dispose();
            decoder = null;
        }
        base.ReleaseResources();
    }
    private sealed partial class PredictorRowSink : IPanelView, IByteWriter, IRefreshable
    {
        int blockSize;
        int remaining;
        /// <summary>
        /// Rows still expected before the current block is written.
        /// </summary>
        int pending;
        private readonly int initialBlockSize;
        private readonly int initialTotal;
        public PredictorRowSink(BlockBitWriter writer, int total, int rowBlock)
        {
            initialBlockSize =
                rowBlock;
            source =
                writer;
            initialTotal =
                total;
            Refresh();
        }
        /// <summary>
        /// Counts a single row.
        /// </summary>
        public void Refresh2()
        {
            Resize(1);
        }
        /// <summary>
        /// Subtracts count from pending; only an exact hit on zero writes Math.Min(blockSize,
        /// remaining) through WriteCode and, if rows remain, sets the next pending count and calls
        /// bmnp. With total 10 and block 4, the writes are 4, 4 and 2, and remaining ends at -2.
        /// </summary>
        public void Resize(int count)
        {
            pending -= count;
            if (pending == 0)
            {
                source.WriteCode(Math.Min(blockSize, remaining));
                remaining -=
                    blockSize;
                if (remaining > 0)
                {
                    pending = Math.Min(blockSize, remaining);
                    source.bmnp();
                }
            }
        }
        /// <summary>
        /// Passes the buffer and count straight to the writer's bmnq.
        /// </summary>
        public void __nc5aafe32e78245ac1f569a17(byte[] buffer, int count)
        {
            var self = this;
            self
                .source.bmnq(buffer, count);
        }
        /// <summary>
        /// Restores the starting counters and calls bmnp; the constructor runs it, so a new sink
        /// starts with pending equal to the block size.
        /// </summary>
        public void Refresh()
        {
            blockSize =
                initialBlockSize;
            remaining =
                initialTotal;
            pending =
                blockSize;
            source.bmnp();
        }
    }
}
