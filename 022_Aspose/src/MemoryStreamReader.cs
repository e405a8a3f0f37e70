/*
 * Scanline reader over a memory stream that keeps the stream and the byte width of each sample.
 */
using System.IO;
using Aspose.PSD;

internal class MemoryStreamReader : ScanlineBase
{
    protected readonly int bytesPerSample;
    private MemoryStream stream;

    public MemoryStreamReader(MemoryStream stream, int bitsPerSample, int width, int height, Rectangle bounds)
        : base(bitsPerSample, width, height, bounds)
    {
        // Integer division: 16 bits gives 2 bytes, while 1 or 4 bits gives 0.
        this.bytesPerSample = bitsPerSample / 8;
        this.stream = stream;
    }
}
