/*
 * Converts three-byte RGB pixels to YCbCr using the JFIF coefficients in 16.16 fixed point.
 * OnConfigured builds a table of eight 256-entry products once. Each output byte is the sum of
 * three table entries shifted right by 16.
 */
#nullable disable
internal sealed partial class YCbCrToRgbConverter2 : PixelRowWriter
{
  protected override void OnConfigured()
  {
    this.ebtj = new int[2048];
    for (int index = 0; index <= 255; ++index)
    {
      this.ebtj[index] = ToFixedPoint(0.299) * index;
      this.ebtj[index + 256] = ToFixedPoint(0.587) * index;
      // The 0.5 rounding term (32768) is folded into one of Y's three terms, so it is added only
      // once.
      this.ebtj[index + 512] = ToFixedPoint(0.114) * index + 32768;
      this.ebtj[index + 768] = -ToFixedPoint(0.16874) * index;
      this.ebtj[index + 1024] = -ToFixedPoint(0.33126) * index;
      // Adds the 128 chroma offset (8388608 is 128 in 16.16) plus rounding minus one. This 0.5 row
      // serves both blue in Cb and red in Cr.
      this.ebtj[index + 1280] = ToFixedPoint(0.5) * index + 8388608 + 32768 - 1;
      this.ebtj[index + 1536] = -ToFixedPoint(0.41869) * index;
      this.ebtj[index + 1792] = -ToFixedPoint(0.08131) * index;
    }
  }

  protected override void ConvertYCbCrToRgb(
    byte[] source,
    int sourceOffset,
    int sourceLength,
    int width,
    int rows,
    byte[] destination,
    int destinationOffset,
    int destinationStride)
  {
    for (int row = 0; row < rows; ++row)
    {
      int sourceIndex = sourceOffset + this.TargetStride * row;
      int destinationIndex = row * destinationStride + destinationOffset;
      for (int column = 0; column < width; ++column)
      {
        byte red = source[sourceIndex++];
        byte green = source[sourceIndex++];
        byte blue = source[sourceIndex++];
        destination[destinationIndex++] = (byte) (this.ebtj[red] + this.ebtj[green + 256] + this.ebtj[blue + 512] >> 16);
        destination[destinationIndex++] = (byte) (this.ebtj[red + 768] + this.ebtj[green + 1024] + this.ebtj[blue + 1280] >> 16);
        destination[destinationIndex++] = (byte) (this.ebtj[red + 1280] + this.ebtj[green + 1536] + this.ebtj[blue + 1792] >> 16);
      }
    }
  }

  private static int ToFixedPoint(double value) => (int) (value * 65536.0 + 0.5);
}
