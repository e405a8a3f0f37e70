/*
 * Packs ARGB pixels into rows of one bit per pixel, most significant bit first, using the low bit
 * of each pixel's nearest palette index.
 */
using SelneNo;

internal sealed class OneBitIndexedWriter : PackedPixelLoader
{
  public OneBitIndexedWriter(BmpImageHeader header, SelneNo.StreamContainer stream, IColorPalette palette)
    : base(header, stream, palette)
  {
  }

  protected override void FillRow(byte[] buffer, int[] pixels, Rectangle area, RasterDataReader.RowLayout layout)
  {
    int height = area.Height;
    int width = area.Width;
    for (int row = 0; row < height; ++row)
    {
      int pixelIndex = width * row;
      int byteIndex = layout.adap * row;
      // Each row starts at byte layout.adap × row and at bit layout.bitShift, and later bytes
      // start at bit 0. Example: with bitShift 3 and width 10, five pixels fill bits 4 down to 0
      // of the first byte and the next five fill bits 7 down to 3.
      int bitOffset = layout.bitShift;
      int remaining = width;
      while (remaining > 0)
      {
        int count = System.Math.Min(remaining, 8 - bitOffset);
        byte packed = buffer[byteIndex];
        for (int bit = 0; bit < count; ++bit)
        {
          int colorIndex = this.GetPaletteAdapter().GetNearestColorIndex(pixels[pixelIndex++]) & 1;
          int shifted = colorIndex << 7 - bitOffset;
          // Bits are OR-ed into the byte already in the buffer, so bits that were already set stay
          // set.
          packed |= (byte) shifted;
          ++bitOffset;
        }
        remaining -= count;
        buffer[byteIndex++] = packed;
        bitOffset = 0;
      }
    }
  }
}
