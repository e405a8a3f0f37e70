/// <summary>
/// Base for converters that unpack pixels packed several to a byte. OnInitialized derives the
/// packing constants from the source and target bit depths, and Unpack computes the bit shift for a
/// position before passing everything to the subclass's ConvertBits.
/// </summary>
internal abstract class BitPackedConverter : PixelConverter2 {
    protected int maxValue;
    protected CachedColorPalette paletteMap;
    protected int unusedBits;
    protected int samplesPerLine;
    protected int bytesPerSample;
    protected int pixelsPerByte;

    protected abstract void ConvertBits(byte[] input, int inputOffset, int position, int length, int stride, byte[] output, int outputOffset, int outputLength, int shift);

    protected BitPackedConverter() {
    }

    protected override void OnInitialized() {
        if (sourceBitsPerPixel <= 8 && sourcePalette == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522897611));
        }

        paletteMap = new CachedColorPalette(sourcePalette);
        // With 4 source bits this gives 16 levels, maxValue 15, pixelsPerByte 2 and unusedBits 4.
        int levels = (int)System.Math.Pow(2d, (double)sourceBitsPerPixel);
        maxValue = levels - 1;
        pixelsPerByte = 8 / sourceBitsPerPixel;
        samplesPerLine = targetBitsPerPixel / sourceBitsPerPixel;
        bytesPerSample = targetBitsPerPixel / 8;
        unusedBits = 8 - sourceBitsPerPixel;
    }

    protected override void Unpack(byte[] input, int inputOffset, int position, int length, int stride, byte[] output, int outputOffset, int outputLength) {
        // This is the shift of the pixel within its byte, highest bits first. With a 2-bit source,
        // a 32-bit target and position 32: (4-1-1)*2 = 4.
        int shift = (pixelsPerByte - position / targetBitsPerPixel % pixelsPerByte - 1) * sourceBitsPerPixel;
        ConvertBits(input, inputOffset, position, length, stride, output, outputOffset, outputLength, shift);
    }
}
