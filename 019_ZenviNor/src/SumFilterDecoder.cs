/*
 * Decodes delta-coded CMYK-plus-alpha rows into ARGB ints. The first five bytes of each pixel are
 * added, modulo 256, to running sums carried over from the previous pixel. The sums reset when a
 * row starts and carry across WritePixels and OnSegmentWrite calls within that row.
 */
using ZenviNor;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SumFilterDecoder : RasterBitWriter
{
    private readonly int bytesPerPixel;
    private byte cyan;
    private byte magenta;
    private byte yellow;
    private byte black;
    private byte alpha;
    private MemoryStream stream;

    public SumFilterDecoder(MemoryStream stream, int bitsPerPixel, int lineLength, int startOffset, Rectangle area)
        : base(bitsPerPixel, lineLength, startOffset, area)
    {
        this.stream = stream;
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void WritePixels(object target, ref int index, IList<byte> data, int offset, int line, int count)
    {
        int[] output = (int[])target;
        int c = this.cyan;
        int m = this.magenta;
        int y = this.yellow;
        int k = this.black;
        int a = this.alpha;

        // Decoding runs only when no stream was supplied; if one was, this throws
        // NotSupportedException.
        if (this.stream != null)
            throw new NotSupportedException(ResourceStrings2.GetString(-923763558));

        for (int i = 0; i < count; i++)
        {
            // The byte cast wraps the sum: a running value of 200 plus a delta of 100 gives 44.
            c = (byte)(data[offset] + c);
            m = (byte)(data[offset + 1] + m);
            y = (byte)(data[offset + 2] + y);
            k = (byte)(data[offset + 3] + k);
            a = (byte)(data[offset + 4] + a);

            // Each ink darkens its channel together with black: c = 0, k = 0 gives 255, c = 255
            // gives 0, and c = 0, k = 128 gives 127.
            int red = (255 - c) * (255 - k) / 255;
            int green = (255 - m) * (255 - k) / 255;
            int blue = (255 - y) * (255 - k) / 255;

            output[index++] = a << 24 | red << 16 | green << 8 | blue;
            // Stepping by bytesPerPixel skips any bytes after the fifth in each pixel.
            offset += this.bytesPerPixel;
        }

        this.cyan = (byte)c;
        this.magenta = (byte)m;
        this.yellow = (byte)y;
        this.black = (byte)k;
        this.alpha = (byte)a;
    }

    protected override void OnRowStart()
    {
        this.cyan = 0;
        this.magenta = 0;
        this.yellow = 0;
        this.black = 0;
        this.alpha = 0;
    }

    /// <summary>
    /// Advances the running sums over count pixels without writing output, so the pixels after this
    /// segment still decode against the correct base.
    /// </summary>
    protected override void OnSegmentWrite(IList<byte> data, int offset, int line, int count)
    {
        int c = this.cyan;
        int m = this.magenta;
        int y = this.yellow;
        int k = this.black;
        int a = this.alpha;

        for (int i = 0; i < count; i++)
        {
            c = (byte)(data[offset] + c);
            m = (byte)(data[offset + 1] + m);
            y = (byte)(data[offset + 2] + y);
            k = (byte)(data[offset + 3] + k);
            a = (byte)(data[offset + 4] + a);
            offset += this.bytesPerPixel;
        }

        this.cyan = (byte)c;
        this.magenta = (byte)m;
        this.yellow = (byte)y;
        this.black = (byte)k;
        this.alpha = (byte)a;
    }
}
