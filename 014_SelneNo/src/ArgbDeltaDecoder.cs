/*
 * Decodes rows of pixels whose channel bytes are stored as running deltas: each byte is added,
 * modulo 256, to the same channel of the previous pixel. The running sums live in fields, so a row
 * handled across several WritePixels and CopyPixels calls keeps accumulating, and BeginRow zeroes
 * them. When a memory stream was given, four channels are packed straight into an int. Otherwise a
 * fifth channel acts as alpha, and the color bytes are derived from the first four.
 */
using System.IO;

internal sealed class ArgbDeltaDecoder : ArgbRowDecoder
{
    /// <summary>
    /// Running per-channel sums, stored as bytes; previousAlpha is only accumulated when
    /// memoryStream is null.
    /// </summary>
    private byte previousFirst;
    private byte previousSecond;
    private byte previousThird;
    private byte previousFourth;
    private byte previousAlpha;
    /// <summary>
    /// Whether this is null chooses the path in WritePixels and whether CopyPixels accumulates the
    /// fifth channel.
    /// </summary>
    private MemoryStream memoryStream;

    public ArgbDeltaDecoder(MemoryStream stream, int width, int height, int y, SelneNo.Rectangle rowInterval)
        : base(stream, width, height, y, rowInterval)
    {
        this.memoryStream = stream;
    }

    protected override void WritePixels(object outData, ref int outPos, byte[] buffer, int bufferIndex, int columns, int maxPad)
    {
        int blue, green, red;
        int[] data = (int[])outData;
        int yy = this.previousFirst;
        int uu = this.previousSecond;
        int vv = this.previousThird;
        int t = this.previousFourth;
        if (this.memoryStream != null)
        {
            for (int nlx = 0; nlx < maxPad; nlx++)
            {
                // The byte cast wraps the sum modulo 256, e.g. a delta of 10 on a previous value
                // of 250 gives 4.
                yy = (byte)(buffer[bufferIndex] + yy);
                uu = (byte)(buffer[bufferIndex + 1] + uu);
                vv = (byte)(buffer[bufferIndex + 2] + vv);
                t = (byte)(buffer[bufferIndex + 3] + t);

                int ishift8 = yy << 24;
                int jshift16 = uu << 16;
                int kshift24 = vv << 8;

                // The first sum lands in the top byte and t in the low byte.
                int a = ishift8 | jshift16 | kshift24 | t;
                data[outPos++] = a;

                // Advances by the base class's coes bytes per pixel, so bytes beyond the channels
                // read here are skipped.
                bufferIndex += this.coes;
            }
        }
        else
        {
            int a = this.previousAlpha;
            for (int nlx = 0; nlx < maxPad; nlx++)
            {
                yy = (byte)(buffer[bufferIndex] + yy);
                uu = (byte)(buffer[bufferIndex + 1] + uu);
                vv = (byte)(buffer[bufferIndex + 2] + vv);
                t = (byte)(buffer[bufferIndex + 3] + t);
                a = (byte)(buffer[bufferIndex + 4] + a);
                // A zero fifth sum gives an all-zero pixel and also keeps the division below from
                // dividing by zero.
                if (a == 0)
                {
                    data[outPos++] = 0;
                }
                else
                {
                    // calculate red, green and blue from values, but no more
                    // than max. in order to avoid white spots and invalid colors
                    void rg(ref int value) { if (value > 255) { value = 255; } }
                    // Example: yy 55, t 0 and a 200 give (200 * 255) / 200 = 255; with a 100 the
                    // result is 510, which rg clamps to 255.
                    blue = ((255 - yy) * (255 - t)) / a;
                    green = ((255 - uu) * (255 - t)) / a;
                    red = ((255 - vv) * (255 - t)) / a;
                    rg(ref blue);
                    rg(ref green);
                    rg(ref red);

                    // The alpha sum goes in the top byte, then blue, green and red from high to
                    // low.
                    int pixel = (a << 24) | (blue << 16) | (green << 8) | red;

                    data[outPos++] = pixel;
                }

                bufferIndex += this.coes;
            }
            this.previousAlpha = (byte)a;
        }

        // Stored back so the next call on the same row continues from these sums.
        this.previousFirst = (byte)yy;
        this.previousSecond = (byte)uu;
        this.previousThird = (byte)vv;
        this.previousFourth = (byte)t;
    }

    /// <summary>
    /// Runs the same accumulation over numPadded pixels without writing output, so pixels decoded
    /// after a skipped stretch of the row still get the right sums.
    /// </summary>
    protected override void CopyPixels(byte[] row, int startIndex, int paddedWidth, int numPadded)
    {
        int i = this.previousFirst;
        int u = this.previousSecond;
        int v = this.previousThird;
        int t = this.previousFourth;
        int a = this.previousAlpha;
        for (int x = 0; x < numPadded; x++)
        {
            i = (byte)(row[startIndex] + i);
            u = (byte)(row[startIndex + 1] + u);
            v = (byte)(row[startIndex + 2] + v);
            t = (byte)(row[startIndex + 3] + t);
            // With a memory stream the alpha sum stays unchanged, matching WritePixels, which
            // never reads the fifth byte on that path.
            a = this.memoryStream != null ? a : (byte)(row[startIndex + 4] + a);

            startIndex += this.coes;
        }
        this.previousFirst = (byte)i;
        this.previousSecond = (byte)u;
        this.previousThird = (byte)v;
        this.previousFourth = (byte)t;
        this.previousAlpha = (byte)a;
    }

    /// <summary>
    /// After this every sum is zero, so the next pixel decodes as its raw bytes.
    /// </summary>
    protected override void BeginRow()
    {
        this.previousFourth = 0;
        this.previousFirst = 0;
        this.previousSecond = 0;
        this.previousThird = 0;
        this.previousAlpha = 0;
    }
}
