/// <summary>
/// Encodes one channel of the encoder state's sample data into a single block. EncodeRaster checks
/// the enabled flag, and EncodeChannel packs rows from the state's tables into a contiguous buffer.
/// WriteBlock then emits a one-byte header followed by either compressed or raw samples.
/// Compression goes through CompressBlock, which widens each sample into an image frame and feeds
/// it to a lossless indexed encoder writing into a bit writer. If the compressed block exceeds the
/// raw size, WriteBlock turns compression off in the options and writes raw data instead.
/// </summary>
internal sealed class RasterEncoder
{
    private readonly JpegEncoderState encoderState;
    private readonly BufferPool2 bufferPool;
    private CompressorOptions options;

    public RasterEncoder(CompressorOptions options, JpegEncoderState encoderState, BufferPool2 bufferPool)
    {
        this.options = options;
        this.encoderState = encoderState;
        this.bufferPool = bufferPool;
    }

    public void EncodeRaster(bool enabled, out long length, out byte[] data)
    {
        // When disabled, nothing is encoded: length is 0 and data is null.
        if (!enabled)
        {
            length = 0L;
            data = null;
            return;
        }

        long encodedLength = 0L;
        int predictor = options.PredictorType;
        bxc mode = (bxc)(options.Smoothing == 0 ? 0 : options.Smoothing == 1 ? 6 : 5);
        EncodeChannel((int)mode, predictor, encoderState, out data, out encodedLength);
        length = (uint)encodedLength;
    }

    private void EncodeBlock(byte[] samples, bool lossy, int predictor, out byte[] data, out long length)
    {
        jia output = new jia();
        WriteBlock(samples, 0, lossy, predictor, output);
        length = output.bxfi();
        data = output.bxfg();
    }

    /// <summary>
    /// Copies rows of rowLength bytes between strided buffers. For example, rowLength 4, 2 rows,
    /// source stride 6 and target stride 4 copy source[0..3] and source[6..9] into target[0..7].
    /// </summary>
    private void CopyRows(System.Collections.Generic.IList<byte> source, int sourceStride, byte[] target, int targetStride, int rowLength, int rows)
    {
        int sourceOffset = 0;
        int targetOffset = 0;
        while (rows-- > 0)
        {
            ArrayUtils.CopyElements<byte>(source, (long)sourceOffset, (System.Collections.Generic.IList<byte>)target, (long)targetOffset, (long)rowLength);
            sourceOffset += sourceStride;
            targetOffset += targetStride;
        }
    }

    private void ExpandSamples(System.Collections.Generic.IList<byte> source, int sourceStride, System.Collections.Generic.IList<int> target, int targetStride)
    {
        int sourceOffset = 0;
        int targetOffset = 0;
        // Row and column counts come from the encoder state rather than the strides, so each
        // stride must be at least the column count. Each byte is shifted left by 8; for example,
        // 0x7F becomes 0x7F00.
        for (int row = 0; row < encoderState.GetSampleMode(); row++)
        {
            for (int column = 0; column < encoderState.GetRestartInterval(); column++)
            {
                target[targetOffset + column] = source[sourceOffset + column] << 8;
            }

            sourceOffset += sourceStride;
            targetOffset += targetStride;
        }
    }

    private void EncodeChannel(int mode, int predictor, JpegEncoderState state, out byte[] data, out long length)
    {
        // Throughout this class, GetRestartInterval serves as the row length and GetSampleMode as
        // the row count; their product is the packed buffer size.
        long size = state.GetRestartInterval() * state.GetSampleMode();
        // A Brightness below 100 marks the block lossy.
        bool lossy = options.Brightness < 100;
        length = 0L;
        data = null;
        // A Brightness outside 0–100 returns before any encoding, leaving length 0 and data null.
        if (options.Brightness < 0 || options.Brightness > 100)
        {
            return;
        }

        byte[] samples = new byte[size];
        // Index 3 of the DC tables supplies the sample bytes, and index 3 of the quantization
        // tables supplies their row stride. The target is packed with a stride equal to the row
        // length.
        CopyRows(state.GetDcTables()[3], state.GetQuantTables()[3], samples, state.GetRestartInterval(), state.GetRestartInterval(), state.GetSampleMode());
        EncodeBlock(samples, lossy, predictor, out data, out length);
    }

    private void WriteBlock(byte[] samples, int flags, bool lossy, int predictor, jia output)
    {
        BitWriter2 bitWriter;
        if (options.Enabled)
        {
            // Compressed output is kept only if it fits within the raw sample size.
            int capacity = encoderState.GetRestartInterval() * encoderState.GetSampleMode();
            bitWriter = new BitWriter2(capacity, bufferPool);
            try
            {
                CompressBlock(samples, predictor, bitWriter);
                bitWriter.ajkd();
                int byteCount = bitWriter.GetByteCount();
                if (byteCount > capacity)
                {
                    // Disabling compression changes the options object held by this encoder, so
                    // this block and every later block are written raw. The recursive call takes
                    // the raw branch.
                    options.Enabled = false;
                    WriteBlock(samples, flags, lossy, predictor, output);
                    return;
                }

                // Header bit 0 is 1 for compressed data and 0 for raw, flags occupy bit 2 upward,
                // and 0x10 marks lossy. For example, compressed, flags 0 and lossy gives 0x11,
                // while raw and not lossy gives 0x00.
                byte header = (byte)(System.Convert.ToByte(options.Enabled) | flags << 2);
                if (lossy)
                {
                    header |= 0x10;
                }

                output.bxfe(new byte[1]
                {
                    header
                });
                output.bxfe(bitWriter.GetBuffer(), 0, byteCount);
            }
            finally
            {
                ((System.IDisposable)bitWriter).Dispose();
            }
        }
        else
        {
            byte header = (byte)(System.Convert.ToByte(options.Enabled) | flags << 2);
            if (lossy)
            {
                header |= 0x10;
            }

            output.bxfe(new byte[1]
            {
                header
            });
            output.bxfe(samples);
        }
    }

    private void CompressBlock(System.Collections.Generic.IList<byte> samples, int predictor, BitWriter2 bitWriter)
    {
        ImageFrame frame = new ImageFrame(bufferPool);
        try
        {
            frame.cduy(encoderState.GetRestartInterval(), encoderState.GetSampleMode());
            ExpandSamples(samples, frame.Width, frame.GetPixels(), frame.Width);
            CompressorOptions settings = new CompressorOptions(default(ColorModel));
            settings.Lossless = true;
            settings.PredictorType = predictor;
            // The threshold scales with the predictor; for example, predictor 3 gives 24.
            settings.Threshold = 8f * predictor;
            IndexedImageEncoder encoder = new IndexedImageEncoder((mgn)null, settings, bufferPool);
            try
            {
                // The encoder writes into bitWriter. Both the encoder and the frame are disposed
                // in finally blocks even if encoding throws.
                encoder.Initialize(frame, bitWriter);
            }
            finally
            {
                ((System.IDisposable)encoder).Dispose();
            }
        }
        finally
        {
            ((System.IDisposable)frame).Dispose();
        }
    }
}
