/*
 * Undoes per-row horizontal delta coding of four-byte pixels: each channel byte is added to the
 * previous pixel's value, wrapping at 256. OnNewRow clears the running values, OnPixelRun advances
 * them without output, and CopyPixels advances them and writes packed ints.
 */
using System.IO;
using SelneNo;

internal sealed class DeltaPixelDecoder : AlphaRowDecoder
{
    private byte channel0;
    private byte channel1;
    private byte channel2;
    private byte channel3;
    private MemoryStream sourceStream;

    public DeltaPixelDecoder(MemoryStream stream, int width, int height, int bitsPerPixel, Rectangle bounds)
        : base(stream, width, height, bitsPerPixel, bounds)
    {
        sourceStream = stream;
    }

    protected override void CopyPixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int length, int count)
    {
        int[] pixels = (int[])destination;
        int c0 = channel0;
        int c1 = channel1;
        int c2 = channel2;
        int c3 = channel3;
        // A non-null stream selects plain packing of the four channels, first channel in the
        // highest byte; a null one selects the inverted conversion below.
        if (sourceStream != null)
        {
            for (int i = 0; i < count; i++)
            {
                // The byte cast wraps the sum: previous 250 plus delta 10 gives 4.
                c0 = (byte)(source[sourceIndex] + c0);
                c1 = (byte)(source[sourceIndex + 1] + c1);
                c2 = (byte)(source[sourceIndex + 2] + c2);
                c3 = (byte)(source[sourceIndex + 3] + c3);
                pixels[destinationIndex++] = c0 << 24 | c1 << 16 | c2 << 8 | c3;
                sourceIndex += auaw;
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                c0 = (byte)(source[sourceIndex] + c0);
                c1 = (byte)(source[sourceIndex + 1] + c1);
                c2 = (byte)(source[sourceIndex + 2] + c2);
                c3 = (byte)(source[sourceIndex + 3] + c3);
                // Each of the first three channels is inverted and scaled by the inverted fourth:
                // c0=55, c3=155 gives 200*100/255 = 78 by integer division; c3=255 gives 0.
                int red = (255 - c0) * (255 - c3) / 255;
                int green = (255 - c1) * (255 - c3) / 255;
                int blue = (255 - c2) * (255 - c3) / 255;
                // The constant fills the top byte, so every pixel from this branch is fully
                // opaque.
                pixels[destinationIndex++] = -16777216 | red << 16 | green << 8 | blue;
                sourceIndex += auaw;
            }
        }

        channel0 = (byte)c0;
        channel1 = (byte)c1;
        channel2 = (byte)c2;
        channel3 = (byte)c3;
    }

    protected override void OnNewRow()
    {
        channel0 = 0;
        channel1 = 0;
        channel2 = 0;
        channel3 = 0;
    }

    /// <summary>
    /// Skipped pixels must still accumulate, or later pixels in the same row would decode from the
    /// wrong base.
    /// </summary>
    protected override void OnPixelRun(byte[] source, int sourceIndex, int length, int count)
    {
        int c0 = channel0;
        int c1 = channel1;
        int c2 = channel2;
        int c3 = channel3;
        for (int i = 0; i < count; i++)
        {
            c0 = (byte)(source[sourceIndex] + c0);
            c1 = (byte)(source[sourceIndex + 1] + c1);
            c2 = (byte)(source[sourceIndex + 2] + c2);
            c3 = (byte)(source[sourceIndex + 3] + c3);
            sourceIndex += auaw;
        }

        channel0 = (byte)c0;
        channel1 = (byte)c1;
        channel2 = (byte)c2;
        channel3 = (byte)c3;
    }
}
