/*
 * Base for converters that pack pixels of at most eight bits each into bytes. InitializeFormat
 * works out the mask, shift and per-byte counts from the two bit depths. ConvertRow then finds the
 * bit position of the row's first pixel and hands the rest of the work to the subclass's
 * PackPixels.
 */
using System;
using Aspose.PSD;

internal abstract class BitPackingCodec : PixelConverterBase {
    protected int mask;
    protected CachedColorPalette palette;
    protected int shift;
    protected int bytesPerRow;
    protected int bytesPerPixel;
    protected int pixelsPerByte;
    protected override void InitializeFormat() {
        // Depths of eight bits or fewer need a target palette, and the cached palette built below
        // wraps it.
        if (bitsPerPixel <= 8 && targetPalette == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109578871));
        }
        this.palette = new CachedColorPalette(this.targetPalette);
        // Example: bitsPerPixel 4 gives levels 16, mask 15, pixelsPerByte 2 and shift 4.
        int levels = (int)Math.Pow(2, this.bitsPerPixel);
        this.mask = levels - 1;
        this.pixelsPerByte = 8 / this.bitsPerPixel;
        this.bytesPerRow = this.targetBitsPerPixel / this.bitsPerPixel;
        this.bytesPerPixel = this.targetBitsPerPixel / 8;
        this.shift = 8 - this.bitsPerPixel;
    }
    protected override void ConvertRow(byte[] source, int sourceOffset, int startBit, int count, int row, byte[] destination, int destinationOffset, int destinationStride) {
        // Bit shift of the first pixel inside its byte, counted from the high bits down. With
        // pixelsPerByte 2 and bitsPerPixel 4, an even pixel index startBit/targetBitsPerPixel
        // gives (2-0-1)*4 = 4, and an odd one gives 0.
        int bitShift = (pixelsPerByte - startBit / targetBitsPerPixel % pixelsPerByte - 1) * bitsPerPixel;
        this.PackPixels(source, sourceOffset, startBit, count, row, destination, destinationOffset, destinationStride, bitShift);
    }
    protected abstract void PackPixels(byte[] source, int sourceOffset, int startBit, int count, int row, byte[] destination, int destinationOffset, int destinationStride, int bitShift);
}
