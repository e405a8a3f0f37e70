using System;
using System.IO;
using ZenviNor;
using ZenviNor.Sources;

/// <summary>
/// Reads raw pixel data of a raster source directly from its stream.
/// </summary>
[StringValue]
internal sealed class PixelStreamReader : PsdRasterSource
{
    private readonly long _rowLength;

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelStreamReader"/> class.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="startPosition">The start position.</param>
    /// <param name="header">The image header.</param>
    /// <param name="pixelWriter">The pixel writer.</param>
    /// <param name="resourceFormatSource">The resource format source.</param>
    /// <param name="resourceColorSchemeSource">The resource color scheme source.</param>
    /// <param name="appearance">The appearance.</param>
    internal PixelStreamReader(StreamContainer streamContainer, long startPosition, PsdHeader header, IPixelWriter pixelWriter, StreamSource resourceFormatSource, StreamSource resourceColorSchemeSource, EntityAppearance appearance)
        : base(streamContainer, startPosition, header, pixelWriter, resourceFormatSource, resourceColorSchemeSource, appearance)
    {
        // Bytes in one full plane: row stride times pixel height. The offset argument of DecodeRow
        // counts in these planes.
        _rowLength = GetRowStride() * GetPixelFormat().GetHeight();
    }

    /// <summary>
    /// Copies the bytes covering the pixel rectangle from topLeft to just before bottomRight
    /// straight from the stream, clamped to the caller's length; stride is always 0.
    /// </summary>
    protected override void DecodeRow(Point topLeft, Point bottomRight, int offset, byte[] buffer, int lenght, out int stride, out int loaded)
    {
        // The stream is shared, so the seek and the read must stay under one lock or another
        // reader could move the position between them.
        lock (GetStream().SyncRoot)
        {
            // Byte offset of the first pixel: bit offset of X rounded down to a byte, plus whole
            // rows. At 16 bits per channel, X=3, Y=2 and stride 100 gives 6 + 200 = 206.
            long startIndex = (long)topLeft.X * GetPixelFormat().GetBitsPerChannel() / 8 + (GetRowStride() * topLeft.Y);
            int length;
            // When the rectangle reaches the right edge, reading runs to the end of row
            // bottomRight.Y - 1, including any row padding.
            if (bottomRight.X == GetPixelFormat().GetWidth())
            {
                length = (int)((GetRowStride() * bottomRight.Y) - startIndex);
            }
            else
            {
                long index = bottomRight.X - 1;
                // Otherwise ends at the last byte holding the final pixel's bits. At 1 bit per
                // channel, index 9 spans bits 9..9, so byte 1 of that row.
                length = (int)((((index * GetPixelFormat().GetBitsPerChannel()) + GetPixelFormat().GetBitsPerChannel() - 1) / 8 + (GetRowStride() * (bottomRight.Y - 1))) - startIndex + 1);
            }

            // Never reads more than the caller's buffer length allows.
            length = Math.Min(length, lenght);
            GetStream().Stream.Seek(GetDataOffset() + startIndex + (offset * _rowLength), SeekOrigin.Begin);
            // The count read may be smaller than length near the end of the stream, so callers
            // must use loaded.
            loaded = GetStream().Read(buffer, 0, length);
            stride = 0;
        }
    }
}
