/// <summary>
/// Turns packed source samples into opaque 32-bit ARGB pixels. For each pixel the ByteSource3
/// unpacks three bytes, which index the base class's shared fixed-point lookup table; the summed
/// entries are scaled down, clamped and packed into one int. ResetDecoder and SeekDecoder only
/// forward to that same ByteSource3, so its bit position is the state carried from one
/// DecodeScanline call to the next.
/// </summary>
internal sealed class ArgbPixelDecoder : YCbCrConverterBase
{
    private readonly ByteSource3 decode;

    public ArgbPixelDecoder(int width, int height, int depth, IntRect bounds, PixelFormatInfo format, ByteSource3 decode) : base(width, height, depth, bounds, format)
    {
        this.decode = decode;
    }

    protected override void DecodeScanline(object objdata, ref int index, byte[] buffer, int startIndex, int offsetY, int countY)
    {
        int[] data = (int[])objdata;
        int[] table = LookupTable;

        // Each pass decodes one pixel, so index comes back to the caller advanced by countY.
        for (int iter = 0; iter < countY; iter++)
        {
            byte[] quads = this.decode.UnpackBytes(buffer, ref startIndex);

            byte vcr = quads[0];
            byte y2 = quads[1];
            byte y1 = quads[2];

            // Addition binds tighter than shift, so each channel is (sum of table entries) >> 16;
            // the table is read in seven 256-entry blocks at offsets 0 to 1536, one per byte and
            // channel term.
            int r = table[vcr] + table[y1 + 768] >> 16;
            int g = table[vcr + 256] + table[y2 + 1024] + table[y1 + 1280] >> 16;
            int b = table[vcr + 512] + table[y2 + 1536] >> 16;

            // A negative sum stays negative after the arithmetic shift (-70000 >> 16 is -2), so
            // both ends are clamped to 0..255.
            if (r < 0)
            {
                r = 0;
            }
            else if (r > 255)
            {
                r = 255;
            }

            if (g < 0)
            {
                g = 0;
            }
            else if (g > 255)
            {
                g = 255;
            }

            if (b < 0)
            {
                b = 0;
            }
            else if (b > 255)
            {
                b = 255;
            }

            r <<= 16;
            g <<= 8;
            // don't shift b, because b is already at bs place

            int result = unchecked((int)0xff000000) | r | g | b;

            // Alpha is forced to 0xFF, so r=200, g=100, b=50 gives 0xFFC86432.
            data[index++] = result;
        }
    }

    protected override void ResetDecoder()
    {
        this.decode.Reset();
    }

    protected override void SeekDecoder(byte[] buffer, int startIndex, int offsetX, int offsetY)
    {
        this.decode.SetBitOffset(buffer, startIndex, offsetX, offsetY);
    }
}
