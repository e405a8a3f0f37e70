internal sealed partial class PartialRasterLoader : IBoundedRawDataLoader, SelneNo.IPartialRawDataLoader {
    private readonly BigEndianStreamWriter writer;
    private readonly SelneNo.PixelDataFormat pixelFormat;
    private JpegCompressor compressor;
    public PartialRasterLoader(BigEndianStreamWriter writer, SelneNo.PixelDataFormat pixelFormat, JpegCompressor compressor) {
        this.writer = writer;
        this.pixelFormat = pixelFormat;
        this.compressor = compressor;
    }
    public SelneNo.Rectangle GetRawBounds() {
        return compressor.GetBounds();
    }
    public void Process(SelneNo.Rectangle rect, byte[] data, SelneNo.Point start, SelneNo.Point end) {
        bool multiChannel = pixelFormat.ChannelsCount > 1;
        // With more than one channel the row stride is rounded up to a multiple of Hmax; e.g. X
        // 100 and Hmax 16 give 112, while one channel uses X unchanged.
        int stride = multiChannel ? IntMath.RoundUpToMultiple(compressor.GetEncoderState().autn().X, compressor.GetEncoderState().autn().Hmax) : compressor.GetEncoderState().autn().X;
        // Height is padded the same way with Vmax for multi-channel data.
        int paddedHeight = multiChannel ? IntMath.RoundUpToMultiple(compressor.GetEncoderState().autn().Y, compressor.GetEncoderState().autn().Vmax) : compressor.GetEncoderState().autn().Y;
        // Index of the tile's top-left sample inside each plane, measured from the compressor
        // bounds' top-left corner.
        int rowStart = (rect.Top - compressor.GetBounds().Top) * stride + rect.Left - compressor.GetBounds().Left;
        int sourceIndex = 0;
        SelneNo.FileFormats.Jpeg.SampleRoundingMode rounding = compressor.GetEncoderState().autp().SampleRoundingMode;
        int width = rect.Width;
        int height = rect.Height;
        // For a right-edge tile this is the columns left to the padded stride; e.g. stride 112 and
        // tile left offset 96 give 16, so columns width..15 are padded. Other tiles get width,
        // which skips padding.
        int padEnd = rect.Right == compressor.GetBounds().Right ? stride - (rect.Left - compressor.GetBounds().Left) : width;
        System.Collections.Generic.IList<short> plane;
        for (int row = 0; row < height; row++) {
            for (int col = 0; col < width; col++) {
                for (int channel = 0; channel < pixelFormat.ChannelsCount; channel++) {
                    int bits = pixelFormat.ChannelBits[channel];
                    plane = compressor.GetComponentPlanes()[channel];
                    // Input is interleaved, one byte per channel per pixel, so data must hold
                    // width * height * channel count bytes.
                    byte sample = data[sourceIndex];
                    if (bits < 8) {
                        // For 4 bits, Extrapolate keeps the high bits (0xAB becomes 0x0A) and
                        // Truncate keeps the low bits (0xAB becomes 0x0B); any other mode throws.
                        switch (rounding) {
                        case SelneNo.FileFormats.Jpeg.SampleRoundingMode.Extrapolate:
                            sample >>= 8 - bits;
                            break;
                        case SelneNo.FileFormats.Jpeg.SampleRoundingMode.Truncate:
                            sample = (byte)(sample & (1 << bits) - 1);
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                        }
                    }
                    // Every channel writes the same index, each in its own plane.
                    plane[rowStart + col] = sample;
                    sourceIndex++;
                }
            }
            int lastIndex = rowStart + (width - 1);
            // For a tile at the right edge, fills the columns after the tile up to the stride with
            // the last sample written in this row.
            for (int col = width; col < padEnd; col++) {
                for (int channel = 0; channel < pixelFormat.ChannelsCount; channel++) {
                    plane = compressor.GetComponentPlanes()[channel];
                    plane[rowStart + col] = plane[lastIndex];
                }
            }
            // Moves to the next row of the plane, not the next row of the tile.
            rowStart += stride;
        }
        // At the bottom edge, the last image row is copied, a full stride wide, into every row
        // down to the padded height of each plane.
        if (rect.Bottom == compressor.GetBounds().Bottom) {
            int lastRowStart = (rect.Bottom - 1 - compressor.GetBounds().Top) * stride;
            int target = (rect.Bottom - compressor.GetBounds().Top) * stride;
            for (int row = height + rect.Top - compressor.GetBounds().Top; row < paddedHeight; row++) {
                for (int channel = 0; channel < pixelFormat.ChannelsCount; channel++) {
                    plane = compressor.GetComponentPlanes()[channel];
                    ArrayUtils.CopyElements<short>(plane, lastRowStart, plane, target, stride);
                }
                target += stride;
            }
        }
        // Encoding happens only when the bottom-right tile arrives, so that tile must come last;
        // earlier tiles only fill the planes.
        bool lastTile = rect.Right == compressor.GetBounds().Right && rect.Bottom == compressor.GetBounds().Bottom;
        if (lastTile) {
            Flush();
        }
    }
    private void Flush() {
        JpegChannelOptions options = compressor.GetEncoderState().autp();
        // The frame header is written only for Interchange or AbbreviatedImage data, and always
        // before the scan is encoded.
        if (options.DataFormat == JpegDataFormat.Interchange || options.DataFormat == JpegDataFormat.AbbreviatedImage) {
            JpegFrameHeader.WriteHeader(writer, compressor.GetEncoderState().autn());
        }
        compressor.EncodeScan(writer);
    }
}
