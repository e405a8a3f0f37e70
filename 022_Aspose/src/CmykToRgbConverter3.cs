/*
 * Converts rows of four-byte CMYK pixels into three output bytes per pixel. Each of C, M and Y is
 * first combined with K into an intermediate byte. The three intermediate bytes then index the
 * inherited colorTable, and for each output byte the three entries are summed and shifted down by
 * 16 bits. The row stride, channel count and table all come from the base class.
 */
using System;

internal sealed class CmykToRgbConverter3 : YCbCrLookupBase
{
    public CmykToRgbConverter3()
    {
    }

    protected override void ConvertRow(byte[] cmykBuffer, int cmykOffset, int xsize, int width, int height, byte[] bgrBuffer, int bgrOffset, int bgrRowSize)
    {
        // Precalculated lookup tables are used: each output channel is the sum
        // of three table chunks with final conversion: (chunk1 + chunk2 + chunk3) >> 16

        int i, j;
        for (j = 0; j < height; j++)
        {
            byte first, second, third;
            double revK;

            int idxCmyk = cmykOffset + this.rowStride * j;
            int idxBgr = j * bgrRowSize + bgrOffset;
            for (i = 0; i < width; i++)
            {
                // Pixel i starts ChannelsCount bytes after pixel i - 1 within the row, and the
                // four channel bytes are read in order with m++.
                int m = i * this.targetFormat.ChannelsCount + idxCmyk;

                double revC = 1.0 - cmykBuffer[m++] / 255.0;
                double revM = 1.0 - cmykBuffer[m++] / 255.0;
                double revY = 1.0 - cmykBuffer[m++] / 255.0;
                revK = 1.0 - cmykBuffer[m] / 255.0;

                // Because revC is 1 - C/255, this works out to C*K/255 before truncation. For
                // example, C=128 and K=255 give 128. The clamp keeps the value inside 0–255 for
                // the byte cast.
                first = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - revC) * (1.0 - revK)));
                second = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - revM) * (1.0 - revK)));
                third = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - revY) * (1.0 - revK)));

                // The table is read in 256-entry blocks: offsets 0, 256 and 512 for the first
                // output byte, 768, 1024 and 1280 for the second, and 1280, 1536 and 1792 for the
                // third. The block at 1280 is shared by the second and third bytes.
                bgrBuffer[idxBgr++] = (byte)((this.colorTable[first] + this.colorTable[second + 256] + this.colorTable[third + 512]) >> 16);
                bgrBuffer[idxBgr++] = (byte)((this.colorTable[first + 768] + this.colorTable[second + 1024] + this.colorTable[third + 1280]) >> 16);
                bgrBuffer[idxBgr++] = (byte)((this.colorTable[first + 1280] + this.colorTable[second + 1536] + this.colorTable[third + 1792]) >> 16);
            }
        }
    }
}
