/// <summary>
/// Scanline state for packed pixels: keeps the byte being read, a palette, and a mask of
/// bitsPerPixel low one-bits, for example 15 for 4 bits.
/// </summary>
internal sealed class BitMaskChannel : ScanlineBase {
    private byte currentByte;
    private readonly byte mask;
    private readonly int[] palette;
    public BitMaskChannel(int bitsPerPixel, int width, int height, int[] palette, Aspose.PSD.Rectangle area) : base(bitsPerPixel, width, height, area) {
        mask = (byte)((1 << bitsPerPixel) - 1);
        this.palette = palette;
    }
}
