/// <summary>
/// Decodes 48-bit RGB pixels whose 16-bit channels hold differences from the previous pixel in the
/// same row. Running channel sums live in fields so a row handled over several calls continues
/// correctly, and BeginRow resets them. UnpackSamples writes 64-bit pixels, while UnpackRowBytes
/// advances the sums without writing any output.
/// </summary>
internal sealed class Rgb48DeltaReader : PackedBitmapReader {
    private readonly int bytesPerPixel;
    private readonly bool littleEndian;
    private int red;
    private int green;
    private int blue;

    public Rgb48DeltaReader(int bitsPerPixel, int bitsPerSample, int samplesPerPixel, ImageRegion region, ByteOrder byteOrder)
        : base(bitsPerPixel, bitsPerSample, samplesPerPixel, region) {
        // This is the byte step between pixels; only the first six bytes of each pixel are read.
        this.bytesPerPixel = bitsPerPixel / 8;
        this.littleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    protected override void UnpackSamples(object target, ref int index, System.Collections.Generic.IList<byte> source, int offset, int column, int count) {
        long[] pixels = (long[]) target;
        // The sums are copied to locals for the loop and written back at the end.
        int red = this.red;
        int green = this.green;
        int blue = this.blue;
        int step = this.bytesPerPixel;
        bool littleEndian = this.littleEndian;
        for (int i = 0; i < count; ++i) {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            if (littleEndian) {
                // In little-endian data each channel's low byte comes first.
                deltaRed = (int) source[offset + 1] << 8 | (int) source[offset];
                deltaGreen = (int) source[offset + 3] << 8 | (int) source[offset + 2];
                deltaBlue = (int) source[offset + 5] << 8 | (int) source[offset + 4];
            } else {
                deltaRed = (int) source[offset] << 8 | (int) source[offset + 1];
                deltaGreen = (int) source[offset + 2] << 8 | (int) source[offset + 3];
                deltaBlue = (int) source[offset + 4] << 8 | (int) source[offset + 5];
            }
            // Sums wrap modulo 65536; for example, 65000 plus a delta of 1000 gives 464.
            red = red + deltaRed & (int) ushort.MaxValue;
            green = green + deltaGreen & (int) ushort.MaxValue;
            blue = blue + deltaBlue & (int) ushort.MaxValue;
            // The constant fills the top 16 bits, so alpha sits in bits 48-63, red in bits 32-47,
            // green in bits 16-31 and blue in bits 0-15.
            pixels[index++] = -281474976710656L | (long) red << 32 | (long) green << 16 | (long) blue;
            offset += step;
        }
        // Saving the sums lets the next call in this row add to them.
        this.red = red;
        this.green = green;
        this.blue = blue;
    }

    protected override void UnpackRowBytes(System.Collections.Generic.IList<byte> source, int offset, int column, int count) {
        bool littleEndian = this.littleEndian;
        int red = this.red;
        int green = this.green;
        int blue = this.blue;
        int step = this.bytesPerPixel;
        for (int i = 0; i < count; ++i) {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            if (littleEndian) {
                deltaRed = (int) source[offset + 1] << 8 | (int) source[offset];
                deltaGreen = (int) source[offset + 3] << 8 | (int) source[offset + 2];
                deltaBlue = (int) source[offset + 5] << 8 | (int) source[offset + 4];
            } else {
                deltaRed = (int) source[offset] << 8 | (int) source[offset + 1];
                deltaGreen = (int) source[offset + 2] << 8 | (int) source[offset + 3];
                deltaBlue = (int) source[offset + 4] << 8 | (int) source[offset + 5];
            }
            // The sums must advance even though no pixel is written here, or later pixels in the
            // row would decode from wrong bases.
            red = red + deltaRed & (int) ushort.MaxValue;
            green = green + deltaGreen & (int) ushort.MaxValue;
            blue = blue + deltaBlue & (int) ushort.MaxValue;
            offset += step;
        }
        this.red = red;
        this.green = green;
        this.blue = blue;
    }

    /// <summary>
    /// Differences start from zero on each row, so the first pixel's deltas are its actual values.
    /// </summary>
    protected override void BeginRow() {
        this.red = 0;
        this.green = 0;
        this.blue = 0;
    }
}
