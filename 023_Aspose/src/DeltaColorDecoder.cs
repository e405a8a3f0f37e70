/// <summary>
/// Decodes samples of four 16-bit signed deltas into packed 32-bit ARGB pixels by adding each delta
/// to running sums held in the cyan, magenta, yellow and alpha fields. DecodeToInts writes one
/// pixel per sample, AccumulateDeltas only advances the sums, and ResetAccumulators zeroes them.
/// The sums persist between calls, so successive chunks continue one run until a reset.
/// </summary>
internal sealed class DeltaColorDecoder : PixelDecoderBase
{
    private readonly int blockSize;
    /// <summary>
    /// True for LittleEndian, in which case the low byte of each 16-bit delta comes first.
    /// </summary>
    private readonly bool swapEndian;
    private int cyan;
    private int magenta;
    private int yellow;
    private int alpha;

    public DeltaColorDecoder(int bitCount, int width, int height, IntRect bounds, ByteOrder byteOrder)
        : base(bitCount, width, height, bounds)
    {
        this.blockSize = bitCount / 8;
        this.swapEndian = byteOrder == ByteOrder.LittleEndian;
    }

    /// <summary>
    /// Reads four deltas from the first 8 bytes of each sample, advances pointer by blockSize, and
    /// writes deep pixels starting at stride, which is left just past the last one written. The
    /// sums are kept in locals and stored back only after the loop completes.
    /// </summary>
    protected override void DecodeToInts(object array, ref int stride, byte[] chunk, int pointer, int end, int deep)
    {
        int[] pixelBuffer = (int[])array;

        int cyanValue = this.cyan;
        int magentaValue = this.magenta;
        int yellowValue = this.yellow;
        int alphaValue = this.alpha;

        var endian = this.swapEndian;
        const float ONE_PER_257 = 1.0f / 257F;

        for (var i = 0; i < deep; i++)
        {
            short cyanDifference, magentaDifference, yellowDifference, alphaDifference;
            if (endian)
            {
                // In little-endian order, bytes 0x34, 0x12 give 0x1234, and the short cast turns
                // 0xFF, 0xFF into a delta of -1.
                cyanDifference = (short)((chunk[pointer + 1] << 8) + chunk[pointer]);
                magentaDifference = (short)((chunk[pointer + 3] << 8) + chunk[pointer + 2]);
                yellowDifference = (short)((chunk[pointer + 5] << 8) + chunk[pointer + 4]);
                alphaDifference = (short)((chunk[pointer + 7] << 8) + chunk[pointer + 6]);
            }
            else
            {
                cyanDifference = (short)((chunk[pointer] << 8) + chunk[pointer + 1]);
                magentaDifference = (short)((chunk[pointer + 2] << 8) + chunk[pointer + 3]);
                yellowDifference = (short)((chunk[pointer + 4] << 8) + chunk[pointer + 5]);
                alphaDifference = (short)((chunk[pointer + 6] << 8) + chunk[pointer + 7]);
            }

            // The mask wraps each sum modulo 65536: 0 + (-1) gives 65535, and 65535 + 2 gives 1.
            cyanValue = (cyanValue + cyanDifference) & 0x00ffff;
            magentaValue = (magentaValue + magentaDifference) & 0x00ffff;
            yellowValue = (yellowValue + yellowDifference) & 0x00ffff;
            alphaValue = (alphaValue + alphaDifference) & 0x00ffff;

            // Scales 0..65535 to 0..255 with rounding: 32896 gives 128.5, which truncates to 128,
            // and 65535 gives 255.5, which truncates to 255.
            int r = (int)(((cyanValue * ONE_PER_257) + 0.5f));
            int g = (int)(((magentaValue * ONE_PER_257) + 0.5f));
            int b = (int)(((yellowValue * ONE_PER_257) + 0.5f));
            int a = (int)(((alphaValue * ONE_PER_257) + 0.5f));
            // Caps each channel at 255 so that no value spills into the neighbouring byte when
            // packed.
            if (r > 0xFF)
            {
                r = 0xFF;
            }

            if (g > 0xFF)
            {
                g = 0xFF;
            }

            if (b > 0xFF)
            {
                b = 0xFF;
            }

            if (a > 0xFF)
            {
                a = 0xFF;
            }

            // Packs alpha into bits 24–31, with the cyan, magenta and yellow sums in the next
            // three bytes down.
            int value = (a << 24) | (r << 16) | (g << 8) | b;
            pixelBuffer[stride++] = value;
            pointer += this.blockSize;
        }

        this.cyan = cyanValue;
        this.magenta = magentaValue;
        this.yellow = yellowValue;
        this.alpha = alphaValue;
    }

    /// <summary>
    /// Applies the deltas of deep samples to the sums without producing pixels, so a later
    /// DecodeToInts starts from the totals that decoding those samples would have reached.
    /// </summary>
    protected override void AccumulateDeltas(byte[] pointers, int pointer, int position, int deep)
    {
        var endian = this.swapEndian;

        int cyanValue = this.cyan;
        int magentaValue = this.magenta;
        int yellowValue = this.yellow;
        int alphaValue = this.alpha;
        for (int i = 0; i < deep; i++)
        {
            short cyanDifference, magentaDifference, yellowDifference, alphaDifference;
            if (endian)
            {
                cyanDifference = (short)((pointers[pointer + 1] << 8) + pointers[pointer]);
                magentaDifference = (short)((pointers[pointer + 3] << 8) + pointers[pointer + 2]);
                yellowDifference = (short)((pointers[pointer + 5] << 8) + pointers[pointer + 4]);
                alphaDifference = (short)((pointers[pointer + 7] << 8) + pointers[pointer + 6]);
            }
            else
            {
                cyanDifference = (short)((pointers[pointer] << 8) + pointers[pointer + 1]);
                magentaDifference = (short)((pointers[pointer + 2] << 8) + pointers[pointer + 3]);
                yellowDifference = (short)((pointers[pointer + 4] << 8) + pointers[pointer + 5]);
                alphaDifference = (short)((pointers[pointer + 6] << 8) + pointers[pointer + 7]);
            }

            cyanValue = (cyanValue + cyanDifference) & 0x00ffff;
            magentaValue = (magentaValue + magentaDifference) & 0x00ffff;
            yellowValue = (yellowValue + yellowDifference) & 0x00ffff;
            alphaValue = (alphaValue + alphaDifference) & 0x00ffff;
            pointer += this.blockSize;
        }

        this.cyan = cyanValue;
        this.magenta = magentaValue;
        this.yellow = yellowValue;
        this.alpha = alphaValue;
    }

    /// <summary>
    /// Zeroes all four sums, so the next delta read acts as an absolute value.
    /// </summary>
    protected override void ResetAccumulators()
    {
        this.alpha = 0;
        this.cyan = 0;
        this.magenta = 0;
        this.yellow = 0;
    }
}
