/// <summary>
/// Undoes per-channel byte deltas: each input byte is added modulo 256 to its channel's running
/// value, and channel0 to channel4 keep these values across calls until ResetAccumulators. When a
/// stream is present, four channels are packed into one int with channel0 highest. Without one, a
/// fifth channel scales the inverted first three by the inverted fourth into a pixel whose top byte
/// is c4. DecodePixelsRaw advances the sums without writing any pixels.
/// </summary>
internal sealed class PixelDeltaDecoder : PixelDecoderBase2
{
    private byte channel0;
        
    private byte channel1;
        
    private byte channel2;
        
    private byte channel3;

    private byte channel4;
        
    private System.IO.MemoryStream stream;
    public PixelDeltaDecoder(System.IO.MemoryStream stream, int value1, int value2, int value3, IntRect bounds) : base(stream, value1, value2, value3, bounds)
    {
        this.stream = stream;
    }
        
    protected override void DecodePixels(object target, ref int index, byte[] data, int offset, int line, int count)
    {
        int c0, c1, c2, c3, c4, red;
            
        var pixels = (int[])target;
        c0 = this.channel0;
        c1 = this.channel1;
        c2 = this.channel2;
        c3 = this.channel3;
            
        if (this.stream != null)
        {
            for (var i = 0; i < count; i++)
            {
                // The byte cast wraps, so a delta of 100 on a value of 200 gives 44; offset then
                // moves on by cdi bytes for each pixel.
                c0 = (byte)(data[offset] + c0);
                c1 = (byte)(data[offset + 1] + c1);
                c2 = (byte)(data[offset + 2] + c2);
                c3 = (byte)(data[offset + 3] + c3);
                pixels[index++] = (c0 << 24 | c1 << 16 | c2 << 8) | c3;
                offset += cdi;
            }
        }
        else
        {
            c4 = this.channel4;
            for (int i = 0; i < count; i++)
            {
                c0 = (byte)(data[offset] + c0);
                c1 = (byte)(data[offset + 1] + c1);
                c2 = (byte)(data[offset + 2] + c2);
                c3 = (byte)(data[offset + 3] + c3);
                c4 = (byte)(data[offset + 4] + c4);
                // A zero c4 writes 0 and avoids dividing by zero.
                if (c4 == 0)
                {
                    pixels[index++] = 0;
                }
                else
                {
                    // For c0 0, c3 0 and c4 255, red is 255 * 255 / 255 = 255; a smaller c4 can
                    // push the result above 255, so it is clamped.
                    red = (255 - c0) * (255 - c3) / c4;
                    int green = (255 - c1) * (255 - c3) / c4;
                    int blue = (255 - c2) * (255 - c3) / c4;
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

                    pixels[index++] = c4 << 24 | red << 16 | green << 8 | blue;
                }

                offset += cdi;
            }

            // channel4 is stored only in this path; the four-channel path leaves it unchanged.
            this.channel4 = (byte)c4;
        }

        this.channel0 = (byte)c0;
        this.channel1 = (byte)c1;
        this.channel2 = (byte)c2;
        this.channel3 = (byte)c3;
    }

    protected override void DecodePixelsRaw(byte[] data, int offset, int line, int count)
    {
        int c0 = this.channel0;
        int c1 = this.channel1;
        int c2 = this.channel2;
        int c3 = this.channel3;
        int c4 = this.channel4;
        for (var i = 0; i < count; i++) {
            c0 = (byte)(data[offset] + c0);
            c1 = (byte)(data[offset + 1] + c1);
            c2 = (byte)(data[offset + 2] + c2);
            c3 = (byte)(data[offset + 3] + c3);
            c4 = this.stream != null ? c4 : (byte)(data[offset + 4] + c4);
            offset += cdi;
        }

        this.channel0 = (byte)c0;
        this.channel1 = (byte)c1;
        this.channel2 = (byte)c2;
        this.channel3 = (byte)c3;
        this.channel4 = (byte)c4;
    }

    protected override void ResetAccumulators()
    {
        this.channel3 = 0;
        this.channel0 = 0;
        this.channel1 = 0;
        this.channel2 = 0;
        this.channel4 = 0;
    }
}
