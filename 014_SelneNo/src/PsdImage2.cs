/*
 * Reads one channel's raw bytes for a range of rows from uncompressed data. The channels lie one
 * after another, each channelLength bytes long, starting at cfop().
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.Sources;

/// <summary>
/// Reads raw rows of one channel from uncompressed PSD image data.
/// </summary>
[TagAttribute]
internal sealed class PsdImage2 : PsdRasterLoader
{
    private readonly long channelLength;

    internal PsdImage2(
        StreamContainer container,
        long offset,
        PsdHeader header,
        IIntBlockWriter writer,
        StreamSource source,
        StreamSource alternateSource,
        LoadOptions loadOptions)
        : base(container, offset, header, writer, source, alternateSource, loadOptions)
    {
        channelLength = cfoq() * cfoo().GetHeight();
    }

    protected override void DecodeRows(Point start, Point end, int channel, byte[] buffer, int bufferLength, out int dataOffset, out int bytesRead)
    {
        // Locked because the seek and the read share one stream.
        lock (cfon().SyncRoot)
        {
            long offset = start.X * cfoo().GetBitDepth() / 8 + cfoq() * start.Y;
            int length;
            // A range that reaches the full width stops where row end.Y begins.
            if (end.X == cfoo().GetWidth())
            {
                length = (int)(cfoq() * end.Y - offset);
            }
            else
            {
                // Otherwise the range ends at the byte holding the last bit of pixel end.X-1 in
                // row end.Y-1, inclusive. With depth 8, cfoq() 100, start (0,0) and end (50,2),
                // this gives 49 + 100 + 1 = 150.
                length = (int)(((end.X - 1) * cfoo().GetBitDepth() + cfoo().GetBitDepth() - 1) / 8 + cfoq() * (end.Y - 1) - offset + 1L);
            }

            length = Math.Min(length, bufferLength);
            cfon().Stream.Seek(cfop() + offset + channel * channelLength, SeekOrigin.Begin);
            bytesRead = cfon().Read(buffer, 0, length);
            dataOffset = 0;
        }
    }
}
