/*
 * Turns 48-bit RGB samples, with two bytes per channel in the TIFF byte order, into 32-bit ARGB
 * ints with full alpha by scaling each 16-bit channel down to 8 bits.
 */
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class Rgb48Decoder : BitPackedPixelWriter
{
  private readonly int bytesPerPixel;
  private readonly bool isLittleEndian;

  public Rgb48Decoder(int bitsPerPixel, int width, int height, SelneNo.Rectangle bounds, TiffByteOrder byteOrder)
    : base(bitsPerPixel, width, height, bounds)
  {
    this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    // For 48 bits this gives a 6-byte stride; only the first six bytes of each pixel are read.
    this.bytesPerPixel = bitsPerPixel / 8;
  }

  protected override void WritePixels(object destination, ref int destinationIndex, byte[] source, int sourceOffset, int length, int count)
  {
    int red;
    int green;
    int blue;
    int[] pixels = (int[]) destination;
    bool littleEndian = this.isLittleEndian;
    // This equals 255/65535, so with the +0.5 rounding 65535 maps to 255 and 32768 maps to 128
    // (127.5 + 0.5).
    float scale = 0.0038910506f;
    for (int index = 0; index < count; ++index)
    {
      if (littleEndian)
      {
        // In little-endian order the low byte comes first, so bytes 0x34 0x12 give 0x1234.
        red = (int) source[sourceOffset + 1] << 8 | (int) source[sourceOffset];
        green = (int) source[sourceOffset + 3] << 8 | (int) source[sourceOffset + 2];
        blue = (int) source[sourceOffset + 5] << 8 | (int) source[sourceOffset + 4];
      }
      else
      {
        red = (int) source[sourceOffset] << 8 | (int) source[sourceOffset + 1];
        green = (int) source[sourceOffset + 2] << 8 | (int) source[sourceOffset + 3];
        blue = (int) source[sourceOffset + 4] << 8 | (int) source[sourceOffset + 5];
      }
      red = (int) (red * scale + 0.5f);
      green = (int) (green * scale + 0.5f);
      blue = (int) (blue * scale + 0.5f);
      if (red > (int) byte.MaxValue)
        red = (int) byte.MaxValue;
      if (green > (int) byte.MaxValue)
        green = (int) byte.MaxValue;
      if (blue > (int) byte.MaxValue)
        blue = (int) byte.MaxValue;
      // Sets the top byte to 0xFF and packs red, green and blue below it; destinationIndex is a
      // ref parameter, so the caller sees where writing stopped.
      pixels[destinationIndex++] = -16777216 | red << 16 | green << 8 | blue;
      sourceOffset += this.bytesPerPixel;
    }
  }
}
