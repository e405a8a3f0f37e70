/// <summary>
/// Unpacks rows of bytes into an int pixel array. BytesPerPixel is derived from the bit depth, and
/// the stream field selects one of two decodings.
/// </summary>
internal class PixelRowWriter : PixelDecoderBase
{
    protected readonly int BytesPerPixel;
    
    private System.IO.MemoryStream stream;
    
    public PixelRowWriter(System.IO.MemoryStream stream, int bitsPerPixel, int width, int height, BlockRegion region) : 
            base(bitsPerPixel, width, height, region)
    {
        // Integer division: 40 bits gives 5. Each pixel reads bytes offset through offset+4, so at
        // least 5 bytes per pixel are expected.
        this.BytesPerPixel = (bitsPerPixel / (8));
        this.stream = stream;
    }
    
    /// <summary>
    /// index is passed by ref and advanced once per pixel, so consecutive calls keep filling the
    /// same array.
    /// </summary>
    protected override void WriteRow(object target, ref int index, byte[] data, int offset, int rowIndex, int count)
    {
        int[] pixels = ((int[])(target));
        // The stream itself is only tested for null here. When present, the four leading bytes are
        // packed as-is.
        if ((this.stream != null))
        {
            for (int i = 0; (i < count); i = (i + 1))
            {
                int alpha = data[(offset + 4)];
                if ((alpha == 0))
                {
                    // A zero byte at offset+4 gives the fixed value 255 instead of packed data.
                    pixels[index++] = 255;
                }
                else
                {
                    // Big-endian pack: bytes 0x12,0x34,0x56,0x78 give 0x12345678. A top byte of
                    // 0x80 or more makes the int negative.
                    int high = ((data[offset] << 24) | (data[(offset + 1)] << 16));
                    int low = ((data[(offset + 2)] << 8) | data[(offset + 3)]);
                    int packed = (high | low);
                    pixels[index++] = packed;
                }
                offset = (offset + this.BytesPerPixel);
            }
            return;
        }
        for (int i = 0; (i < count); i = (i + 1))
        {
            int alpha = data[(offset + 4)];
            if ((alpha == 0))
            {
                pixels[index++] = 0;
            }
            else
            {
                int cyan = data[offset];
                int magenta = data[(offset + 1)];
                int yellow = data[(offset + 2)];
                int black = data[(offset + 3)];
                // Each channel is (255 - its byte) times (255 - the fourth byte), divided by the
                // alpha byte. With alpha 128 and the first and fourth bytes both 0, red is
                // 65025/128 = 508, which is then clamped to 255.
                int red = ((((255 - cyan)) 
                            * ((255 - black))) 
                            / alpha);
                int green = ((((255 - magenta)) 
                            * ((255 - black))) 
                            / alpha);
                int blue = ((((255 - yellow)) 
                            * ((255 - black))) 
                            / alpha);
                if ((red > 255))
                {
                    red = 255;
                }
                if ((green > 255))
                {
                    green = 255;
                }
                if ((blue > 255))
                {
                    blue = 255;
                }
                // The result is packed as ARGB, with the alpha byte on top.
                int argb = ((((alpha << 24) 
                            | (red << 16)) 
                            | (green << 8)) 
                            | blue);
                pixels[index++] = argb;
            }
            offset = (offset + this.BytesPerPixel);
        }
    }
}
