/*
 * Turns rows of 4-bit indices into pixels. For each region row it reads two indices per byte,
 * starting at the nibble on which the region's left edge falls, and maps each index through
 * imb().w0iFv.
 */
using System;

internal sealed class IndexedNibbleDecoder : BitmapCodecBase {
    public IndexedNibbleDecoder(BitmapInfoHeader header, ByteSource source, ColorPalette3 palette, DecodeOptions options) : base(header, source, palette, options) {
    }

    public override bool IsReversed {
        get {
            return false;
        }
    }

    public override void ReadPixelRows(int[] pixels, byte[] data, ImageRegion region, int stride) {
        if (this.imb() == null) {
            throw new NotSupportedException(ResourceStrings.GetString(-1405869426));
        }

        int parity = region.GetLeft() % 2;
        for (int row = 0; row < region.t(); row++) {
            int sourceOffset = stride * row;
            int targetOffset = region.c() * row;
            for (int i = 0; i < region.c(); i++) {
                // The high nibble comes first. With an even left edge, i = 0 and 1 use shifts 4
                // and 0 of byte 0; with an odd left edge, i = 0 uses shift 0 of byte 0 and i = 1
                // uses shift 4 of byte 1.
                int shift = (1 - (i % 2) - parity) * 4;
                if (shift < 0) {
                    shift = shift + 8;
                }

                // The row in data begins at the byte holding the region's start, so the byte index
                // counts an odd start.
                int byteIndex = (i + parity) / 2;
                int paletteIndex = (data[sourceOffset + byteIndex] >> shift) & 15;
                pixels[targetOffset + i] = this.imb().w0iFv(paletteIndex);
            }
        }
    }
}
