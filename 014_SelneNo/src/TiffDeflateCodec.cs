using System;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

/// <summary>
/// Implements DEFLATE compression algorithm for TIFF images
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class TiffDeflateCodec : TiffPixelDecoder
{
    [JsonProperty]
    private TiffDeflateCodec.StripProcessor bufferProcessor;
    [JsonProperty]
    private int predictor;
    [JsonProperty]
    private int quality;
    [JsonProperty]
    private int threshold;
    /// <summary>
    /// This is a fixed deflate level; DeflateProcessor clamps any level into 0..9.
    /// </summary>
    [JsonProperty]
    private readonly int compressionLevel = 6;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffDeflateCodec" /> class.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <param name="defaultRowsPerStrip">Default rows per strip.</param>
    /// <param name="bitsPerPixel">The bits per pixel.</param>
    public TiffDeflateCodec(TiffOptions options, int defaultRowsPerStrip, int bitsPerPixel)
        : base(options, defaultRowsPerStrip, bitsPerPixel)
    {
    }

    [JsonConstructor]
    protected TiffDeflateCodec() { }

    /// <summary>
    /// Gets the predictor.
    /// </summary>
    /// <value>
    /// The predictor.
    /// </value>
    public int GetPredictor()
    {
        return this.predictor;
    }

    /// <summary>
    /// Sets the predictor.
    /// </summary>
    /// <value>
    /// The predictor.
    /// </value>
    public void SetPredictor(int value)
    {
        this.predictor = value;
    }

    /// <summary>
    /// Gets the quality.
    /// </summary>
    /// <value>
    /// The quality.
    /// </value>
    public int GetQuality()
    {
        return this.quality;
    }

    /// <summary>
    /// Sets the quality.
    /// </summary>
    /// <value>
    /// The quality.
    /// </value>
    public void SetQuality(int value)
    {
        this.quality = value;
    }

    /// <summary>
    /// Gets the threshold.
    /// </summary>
    /// <value>
    /// The threshold.
    /// </value>
    public int GetThreshold()
    {
        return this.threshold;
    }

    /// <summary>
    /// Sets the threshold.
    /// </summary>
    /// <value>
    /// The threshold.
    /// </value>
    public void SetThreshold(int value)
    {
        this.threshold = value;
    }

    /// <summary>
    /// Releases all resources used by this <see cref="TiffDeflateCodec" /> object.
    /// </summary>
    protected override void ReleaseResources()
    {
        // Disposing the processor also releases its compression and inner streams.
        if (this.bufferProcessor != null)
        {
            this.bufferProcessor.Dispose();
            this.bufferProcessor = null;
        }

        base.ReleaseResources();
    }

    /// <summary>
    /// Gets the buffer processor.
    /// </summary>
    /// <param name="baseBufferProcessor">The base buffer processor.</param>
    /// <returns>Returns buffer processor to write data into.</returns>
    protected override IAdvancedBufferProcessor QueryBufferProcessor(IAdvancedBufferProcessor baseBufferProcessor)
    {
        // The processor is created once and reused for every strip of this codec.
        if (this.bufferProcessor == null)
        {
            var deflatePreditor = new DeflateProcessor(baseBufferProcessor, this.compressionLevel);
            // Flush opens the compression stream that ProcessBuffer writes to, so it must run
            // before the first buffer arrives.
            deflatePreditor.Flush();
            this.bufferProcessor = new StripProcessor(deflatePreditor, this.Options);
        }

        return this.bufferProcessor;
    }

    /// <summary>
    /// Writes strips through the DEFLATE processor, finishing a strip after each row.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class StripProcessor : StripWriter<TiffDeflateCodec.DeflateProcessor>
    {
        /// <summary>
        /// Handles row finish. This method is triggered after every row end.
        /// </summary>
        public override void FinishRow()
        {
            this.FinishRows(this.rowsPerStrip);
        }
    }

    /// <summary>
    /// Implements DEFLATE advanced processor that performing on the fly compression
    /// </summary>
    private sealed class DeflateProcessor : IBufferPipeline, IAdvancedBufferProcessor, IBufferProcessor, IDisposable
    {
        /// <summary>
        /// Each strip becomes its own zlib stream: Flush opens it, ProcessBuffer feeds it, and
        /// Configure closes it and forwards the compressed bytes.
        /// </summary>
        private readonly IAdvancedBufferProcessor advancedBufferProcessor;

        private readonly int compressionLevel;

        // deflate stream is cleared and reused, multiple buffers are compressed within the same stream
        private Stream dataCompressionStream;

        private Stream innerStream;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeflateProcessor"/> class.
        /// </summary>
        /// <param name="advancedBufferProcessor">The advanced buffer processor.</param>
        /// <param name="compressionLevel">The compression Level.</param>
        public DeflateProcessor(IAdvancedBufferProcessor advancedBufferProcessor, int compressionLevel)
        {
            this.advancedBufferProcessor = advancedBufferProcessor;
            // Out-of-range levels are clamped; for example, 12 becomes 9.
            this.compressionLevel = GeometryHelper3.Clamp(compressionLevel, 0, 9);
        }

        /// <summary>
        /// Initializes the deflate stream.
        /// </summary>
        public void Flush()
        {
            // ensure stream might be reused
            if (this.dataCompressionStream != null)
            {
                // The previous compression stream is disposed so that a new one can be opened on
                // the same inner stream.
                this.dataCompressionStream.Dispose();
            }

            // the inner stream is cleared before new data is compressed into it

            var innerStream = this.innerStream ?? new SpillableStream(2 * 1024 * 1024, null);
            if (innerStream != null)
            {
                // Truncating the reused inner stream keeps the bytes of an earlier strip out of
                // the next one.
                innerStream.SetLength(0);
            }

            this.innerStream = innerStream;
            // Configure reads innerStream after disposing this stream, so the inner stream has to
            // stay open when this one is closed.
            this.dataCompressionStream = StreamHelpers2.OpenZLibLevel(innerStream, this.compressionLevel, true);
        }

        /// <summary>
        /// Handles rows finish. This method is triggered when strip or tile end is reached. <para/>
        /// Processors performs full flush here.
        /// </summary>
        /// <param name="rowsCount">Number of rows.</param>
        public void Configure(int rowsCount)
        {
            // Flushing and disposing completes the compressed data, and only then is the inner
            // stream whole.
            this.dataCompressionStream.Flush();
            this.dataCompressionStream.Dispose();

            // flush compressed output data to inner buffer processor
            this.innerStream.Position = 0;

            // The inner stream is rewound first and then forwarded in chunks of at most 8096
            // bytes, passing only Count bytes of each chunk.
            foreach (ArraySegment<byte> buffer in StreamHelpers2.ReadChunks(this.innerStream, 8096))
            {
                this.advancedBufferProcessor.ProcessBuffer(buffer.Array, buffer.Count);
            }

            // The strip end is signalled only after all of its compressed bytes have been
            // forwarded.
            this.advancedBufferProcessor.FinishRows(rowsCount);
        }

        /// <summary>
        /// Performs buffer processing.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="count">The number of bytes to process.</param>
        public void ProcessBuffer(byte[] buffer, int count)
        {
            // Writes belong only between Flush and Configure, since the stream is disposed in
            // between strips.
            this.dataCompressionStream.Write(buffer, 0, count);
        }

        /// <summary>
        /// Releases all resources used by this <see cref="DeflateProcessor" /> object.
        /// </summary>
        public void Dispose()
        {
            if (this.dataCompressionStream != null)
            {
                this.dataCompressionStream.Dispose();
            }

            // Both streams are owned by this processor and are released together.
            if (this.innerStream != null)
            {
                this.innerStream.Dispose();
            }
        }
    }
}
