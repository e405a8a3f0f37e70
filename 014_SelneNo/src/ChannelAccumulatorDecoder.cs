/*
 * Decodes rows of delta-coded cyan, magenta, yellow, black and alpha bytes into packed ARGB ints
 * for the PackedPixelReader base. Each pixel stores five byte deltas that are added, modulo 256,
 * to the previous pixel's channels. The running values live in the last* fields, so decoding
 * continues across calls within a row, and OnNewRow zeroes them. OnPixelRun advances the same sums
 * without writing output.
 */
using System;
using System.IO;
using SelneNo;

internal sealed class ChannelAccumulatorDecoder : PackedPixelReader
{
    /// <summary>
    /// Stride between pixels in data: bitsPerPixel / 8, so 40 bits gives 5, matching the five
    /// channel bytes read per pixel.
    /// </summary>
    private readonly int bytesPerPixel;
    private byte lastCyan;
    private byte lastMagenta;
    private byte lastYellow;
    private byte lastBlack;
    private byte lastAlpha;
    private MemoryStream stream;

    public ChannelAccumulatorDecoder(MemoryStream stream, int bitsPerPixel, int width, int height, Rectangle bounds)
        : base(bitsPerPixel, width, height, bounds)
    {
        this.stream = stream;
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void CopyPixels(object destination, ref int index, byte[] data, int offset, int line, int count)
    {
        int[] pixels = (int[])destination;
        int cyan = this.lastCyan;
        int magenta = this.lastMagenta;
        int yellow = this.lastYellow;
        int black = this.lastBlack;
        int alpha = this.lastAlpha;
        // A non-null stream makes this path throw NotSupportedException before any pixel is
        // written.
        if (this.stream != null)
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312880972));
        }

        for (int i = 0; i < count; i++)
        {
            // The byte cast wraps the sum: a previous value of 100 plus a delta of 200 gives 44.
            cyan = (byte)(data[offset] + cyan);
            magenta = (byte)(data[offset + 1] + magenta);
            yellow = (byte)(data[offset + 2] + yellow);
            black = (byte)(data[offset + 3] + black);
            alpha = (byte)(data[offset + 4] + alpha);
            // Each inverted colour is scaled by the inverted black: cyan 0 and black 128 give red
            // 255 * 127 / 255 = 127, and cyan 255 gives red 0.
            int red = (255 - cyan) * (255 - black) / 255;
            int green = (255 - magenta) * (255 - black) / 255;
            int blue = (255 - yellow) * (255 - black) / 255;
            // Alpha goes in the top byte, so an alpha above 127 makes the packed int negative.
            pixels[index++] = alpha << 24 | red << 16 | green << 8 | blue;
            offset += this.bytesPerPixel;
        }

        this.lastCyan = (byte)cyan;
        this.lastMagenta = (byte)magenta;
        this.lastYellow = (byte)yellow;
        this.lastBlack = (byte)black;
        this.lastAlpha = (byte)alpha;
    }

    /// <summary>
    /// Resets the running values, so the first pixel of each row decodes as its raw bytes.
    /// </summary>
    protected override void OnNewRow()
    {
        this.lastCyan = 0;
        this.lastMagenta = 0;
        this.lastYellow = 0;
        this.lastBlack = 0;
        this.lastAlpha = 0;
    }

    /// <summary>
    /// Advances the running channel values over count pixels without producing output, so later
    /// pixels in the row still decode against the right predecessor.
    /// </summary>
    protected override void OnPixelRun(byte[] data, int offset, int line, int count)
    {
        int cyan = this.lastCyan;
        int magenta = this.lastMagenta;
        int yellow = this.lastYellow;
        int black = this.lastBlack;
        int alpha = this.lastAlpha;
        for (int i = 0; i < count; i++)
        {
            cyan = (byte)(data[offset] + cyan);
            magenta = (byte)(data[offset + 1] + magenta);
            yellow = (byte)(data[offset + 2] + yellow);
            black = (byte)(data[offset + 3] + black);
            alpha = (byte)(data[offset + 4] + alpha);
            offset += this.bytesPerPixel;
        }

        this.lastCyan = (byte)cyan;
        this.lastMagenta = (byte)magenta;
        this.lastYellow = (byte)yellow;
        this.lastBlack = (byte)black;
        this.lastAlpha = (byte)alpha;
    }
}
