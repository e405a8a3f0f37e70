/*
 * Decodes pixel rows in which each channel byte is stored as a difference from the same channel of
 * the previous pixel, and rebuilds the values as running byte sums. The sums live in the channel
 * fields, so one row may arrive over several calls, and BeginRow zeroes them. With a stream, four
 * channels are packed straight into an int; without one, a fifth channel is read and the colour is
 * computed from all five sums.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class PixelFilterDecoder : ArgbRowWriter
{
    /// <summary>
    /// Running sums per channel, carried between calls until BeginRow clears them.
    /// </summary>
    private byte channel0;
    private byte channel1;
    private byte channel2;
    private byte channel3;
    private byte channel4;
    /// <summary>
    /// Only tested for null, which selects the four- or five-channel layout.
    /// </summary>
    private MemoryStream stream;

    public PixelFilterDecoder(MemoryStream stream, int value1, int value2, int value3, ImageRegion region) : base(stream, value1, value2, value3, region)
    {
        this.stream = stream;
    }

    protected override void UnpackSamples(object destination, ref int index, IList<byte> data, int offset, int row, int count)
    {
        // destination must be an int array with room for count pixels from index; index comes back
        // advanced by count.
        int[] pixels = (int[])destination;
        int sum0 = this.channel0;
        int sum1 = this.channel1;
        int sum2 = this.channel2;
        int sum3 = this.channel3;

        if (this.stream != null)
        {
            for (int i = 0; i < count; i++)
            {
                // The byte cast wraps the sum modulo 256: a previous 250 plus a stored 10 gives 4.
                sum0 = (byte)((int)data[offset] + sum0);
                sum1 = (byte)((int)data[offset + 1] + sum1);
                sum2 = (byte)((int)data[offset + 2] + sum2);
                sum3 = (byte)((int)data[offset + 3] + sum3);
                int pixel = sum0 << 24 | sum1 << 16 | sum2 << 8 | sum3;
                pixels[index++] = pixel;
                offset += BytesPerPixel;
            }
        }
        else
        {
            int alpha = this.channel4;
            for (int i = 0; i < count; i++)
            {
                sum0 = (byte)((int)data[offset] + sum0);
                sum1 = (byte)((int)data[offset + 1] + sum1);
                sum2 = (byte)((int)data[offset + 2] + sum2);
                sum3 = (byte)((int)data[offset + 3] + sum3);
                alpha = (byte)((int)data[offset + 4] + alpha);
                // A zero fifth sum gives an all-zero pixel and also keeps the division below from
                // dividing by zero.
                if (alpha == 0)
                {
                    pixels[index++] = 0;
                }
                else
                {
                    // Example: sum0 55, sum3 155 and a fifth sum of 100 give 200*100/100 = 200;
                    // with a fifth sum of 50 the result is 400, capped to 255.
                    int red = (255 - sum0) * (255 - sum3) / alpha;
                    int green = (255 - sum1) * (255 - sum3) / alpha;
                    int blue = (255 - sum2) * (255 - sum3) / alpha;
                    if (red > 255)
                    {
                        red = 255;
                    }
                    if (green > 255)
                    {
                        green = 255;
                    }
                    if (blue > 255)
                    {
                        blue = 255;
                    }
                    int pixel = alpha << 24 | red << 16 | green << 8 | blue;
                    pixels[index++] = pixel;
                }
                offset += BytesPerPixel;
            }
            this.channel4 = (byte)alpha;
        }
        this.channel0 = (byte)sum0;
        this.channel1 = (byte)sum1;
        this.channel2 = (byte)sum2;
        this.channel3 = (byte)sum3;
    }

    /// <summary>
    /// Consumes count pixels the same way but writes nothing, keeping the sums in step; the fifth
    /// sum moves only when there is no stream.
    /// </summary>
    protected override void UnpackRowBytes(IList<byte> data, int offset, int row, int count)
    {
        int sum0 = this.channel0;
        int sum1 = this.channel1;
        int sum2 = this.channel2;
        int sum3 = this.channel3;
        int sum4 = this.channel4;
        for (int i = 0; i < count; i++)
        {
            sum0 = (byte)((int)data[offset] + sum0);
            sum1 = (byte)((int)data[offset + 1] + sum1);
            sum2 = (byte)((int)data[offset + 2] + sum2);
            sum3 = (byte)((int)data[offset + 3] + sum3);
            sum4 = this.stream != null ? sum4 : (byte)((int)data[offset + 4] + sum4);
            offset += BytesPerPixel;
        }
        this.channel0 = (byte)sum0;
        this.channel1 = (byte)sum1;
        this.channel2 = (byte)sum2;
        this.channel3 = (byte)sum3;
        this.channel4 = (byte)sum4;
    }

    /// <summary>
    /// With all sums zeroed, the first pixel of a row adds to zero, so its stored bytes are its
    /// values.
    /// </summary>
    protected override void BeginRow()
    {
        this.channel3 = 0;
        this.channel0 = 0;
        this.channel1 = 0;
        this.channel2 = 0;
        this.channel4 = 0;
    }
}
