/*
 * Writes an animation header and then frames to a stream. WriteFrame skips 24 bytes and lets a
 * lossless or lossy encoder write the image data. It then seeks back to fill in the frame header
 * with the measured length and returns to the end. The stream must therefore support seeking.
 */
using System.IO;

/// <summary>
/// Writes animation headers and frames to a stream
/// </summary>
internal sealed class ImageStreamWriter
{
    /// <summary>
    /// Output stream
    /// </summary>
    private readonly Stream _stream;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageStreamWriter"/> class.
    /// </summary>
    /// <param name="stream">Stream.</param>
    public ImageStreamWriter(Stream stream)
    {
        _stream = stream;
    }

    /// <summary>
    /// Writes the animation header.
    /// </summary>
    /// <param name="options">The options.</param>
    public void WriteHeader(WebpImageInfo options)
    {
        // Write the format identifier
        _stream.Write(ByteOrderConverter2.ToBigEndianBytes(0x414E494D), 0, 4);

        // A payload length of 6 covers the 4-byte background colour and the 2-byte loop count that
        // follow.
        _stream.Write(ByteOrderConverter2.ToLittleEndianBytes(6), 0, 4);

        _stream.Write(ByteOrderConverter2.ToLittleEndianBytes(options.GetAnimBackgroundColor()), 0, 4);
        _stream.Write(ByteOrderConverter2.ToLittleEndianBytes(options.GetLoopCount()), 0, 2);
    }

    public void WriteFrame(ImageFrame container, WebpImageInfo options)
    {
        var headerPosition = _stream.Position;

        // Reserve position for header
        _stream.Seek(24, SeekOrigin.Current);

        var startPosition = _stream.Position;

        // Write frame image without header
        if (options.IsLossless())
        {
            using (var dataStream = new IndexedImageEncoder(_stream, new CompressorOptions(default(ColorModel))
            {
                Lossless = true,
                Threshold = options.GetQualityOrDefault(true)
            }, container.MemoryMgr))
            {
                dataStream.Initialize(container, container.Width, container.Height);
            }
        }
        else
        {
            using (var dataStream = new ByteSource(_stream, options.GetQualityOrDefault(false), container.MemoryMgr))
            {
                dataStream.Encode(container.GetPixels(), container.Width, container.Height, false);
            }
        }

        // Write header
        var frameEndPosition = _stream.Position;
        // The end position is read after the encoder is disposed, so the length counts everything
        // written up to then.
        _stream.Position = headerPosition;
        WriteFrameHeader(container, (int)(frameEndPosition - startPosition));
        _stream.Position = frameEndPosition;
    }

    private void WriteFrameHeader(ImageFrame container, int length)
    {
        _stream.Write(ByteOrderConverter2.ToBigEndianBytes(0x414E4D46), 0, 4);
        // The 24-byte header holds 4 tag bytes, 4 length bytes and 16 more bytes. The length
        // counts those 16 bytes plus the image data, so 1000 data bytes give 1016.
        _stream.Write(ByteOrderConverter2.ToLittleEndianBytes(length + 16), 0, 4);
        // Each field keeps only its low three bytes. Offsets are stored halved, so an X of 101 is
        // written as 50 and an odd offset loses one.
        _stream.Write(ByteOrderConverter2.ToLittleEndianBytes(container.PositionX / 2), 0, 3);
        _stream.Write(ByteOrderConverter2.ToLittleEndianBytes(container.PositionY / 2), 0, 3);
        _stream.Write(ByteOrderConverter2.ToLittleEndianBytes(container.Width - 1), 0, 3);
        _stream.Write(ByteOrderConverter2.ToLittleEndianBytes(container.Height - 1), 0, 3);
        _stream.Write(ByteOrderConverter2.ToLittleEndianBytes(container.Duration), 0, 3);

        // Bit 0 is set to dispose the frame, and bit 1 is set when alpha blending is off.
        // Disposing without blending therefore gives 3.
        var flags = (container.DisposeAfterDisplay ? 1 : 0) + ((container.UseAlphaBlending ? 0 : 1) << 1);
        _stream.WriteByte((byte)flags);
    }
}
