/*
 * Wraps a TIFF frame as an IImageFrame and exports it to memory streams. Export writes the frame
 * with the given options, stores the written length for Length, and rewinds the stream; Data
 * exports as PNG. Dispose6 stores the container's data stream length for Position, disposes the
 * frame and clears it. After that, the frame-based getters return 0 or Png, but Export and a
 * second Dispose6 still need the frame.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using System.IO;

sealed class TiffFrameStream : IImageFrame
{
    private int _width;
    internal TiffFrame frame;

    private long _length;
    private long _initialLength;

    public TiffFrameStream(TiffFrame tiffFrame, int initialStreamLength)
    {
        frame = tiffFrame;

        SetStartOffset(0);
        SetLength(0);
        // The constructor's initialStreamLength is what Width returns.
        SetWidth(initialStreamLength);
    }

    public int Width => _width;
    private void SetWidth(int value)
    {
        _width = value;
    }
    /// <summary>
    /// Height returns the frame's width, ImageHeight its height, and Y its bits per pixel.
    /// </summary>
    public int Height => frame?.Width ?? 0;
    public int ImageHeight => frame?.Height ?? 0;
    public int Y => frame?.BitsPerPixel ?? 0;
    public SelneNo.FileFormat Format => frame?.FileFormat ?? SelneNo.FileFormat.Png;

    public long Length => _length;
    internal void SetStartOffset(long value)
    {
        _length = value;
    }
    public long Position => _initialLength;
    internal void SetLength(long value)
    {
        _initialLength = value;
    }

    public Stream Data()
    {
        return Export(new PngOptions());
    }

    public Stream Export(ImageOptionsBase options)
    {
        var outStream = new MemoryStream();

        TypeCache<ConfigVerifier>.GetOrCreate().SetValue(frame, true);

        // Save to stream
        ((Image) frame).Save(outStream, options);
        // Length reflects only the most recent export.
        SetStartOffset(outStream.Length);

        outStream.Seek(0, SeekOrigin.Begin);
        return outStream;
    }

    public void Dispose6()
    {
        // The length is read before disposal, because the frame is needed to reach its container.
        SetLength(((Image) frame).Container.DataStreamContainer.Length);
        (frame as Image)?.Dispose();
        frame = null;
    }
}
