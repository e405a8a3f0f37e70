/// <summary>
/// Decodes 16-bit-per-channel RGBA samples in which each value is stored as a difference from the
/// previous pixel in the row. Running channel sums live in fields, so one row can arrive over
/// several calls, and OnRowStart zeroes them. WritePixels adds each pixel's deltas, divides colour
/// by alpha, scales to 8 bits and stores ARGB ints. OnSegmentWrite only advances the sums, so later
/// pixels in the row still decode correctly.
/// </summary>
internal sealed class TiffRgbDecoder : RasterBitWriter
{
 private readonly int bytesPerPixel;
 private readonly bool isLittleEndian;
 private int previousRed;
 private int previousGreen;
 private int previousBlue;
 private int previousAlpha;
 public TiffRgbDecoder(int bitsPerPixel, int width, int height, ZenviNor.Rectangle bounds, ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder byteOrder) : base(bitsPerPixel, width, height, bounds)
 {
  // Step between pixels in data; for example, 64 bits per pixel give 8 bytes.
  this.bytesPerPixel = bitsPerPixel / 8;
  this.isLittleEndian = byteOrder == ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
 }
 protected override void WritePixels(object buffer, ref int index, System.Collections.Generic.IList<byte> data, int offset, int line, int count)
 {
  int red, green, blue, alpha, outRed, outGreen, outBlue;
  float scale;
  int pixel;
  float factor;
  int outAlpha, deltaRed, deltaGreen, deltaBlue, deltaAlpha;
  // The buffer must be an int array; any other type makes this cast throw.
  int[] pixels = (int[])buffer;
  red = this.previousRed;
  green = this.previousGreen;
  blue = this.previousBlue;
  alpha = this.previousAlpha;
  bool littleEndian = this.isLittleEndian;
  scale = 0.0038910506f;
  for (pixel = 0; pixel < count; pixel++)
  {
   if (littleEndian)
   {
    // Low byte first: the bytes 0x34 and 0x12 give 0x1234.
    deltaRed = data[offset + 1] << 8 | data[offset + 0];
    deltaGreen = data[offset + 3] << 8 | data[offset + 2];
    deltaBlue = data[offset + 5] << 8 | data[offset + 4];
    deltaAlpha = data[offset + 7] << 8 | data[offset + 6];
   }
   else
   {
    deltaRed = data[offset + 0] << 8 | data[offset + 1];
    deltaGreen = data[offset + 2] << 8 | data[offset + 3];
    deltaBlue = data[offset + 4] << 8 | data[offset + 5];
    deltaAlpha = data[offset + 6] << 8 | data[offset + 7];
   }
   // Addition binds before the mask, so the sums wrap modulo 65536: 65000 + 1000 gives 464.
   red = red + deltaRed & 65535;
   green = green + deltaGreen & 65535;
   blue = blue + deltaBlue & 65535;
   alpha = alpha + deltaAlpha & 65535;
   if (alpha != 0)
   {
    // Divides colour by alpha: red 16384 with alpha 32768 gives 32768, which the scaling below
    // turns into 128.
    factor = 65535f / (float)alpha;
    outRed = (int)((float)red * factor + 0.5);
    outGreen = (int)((float)green * factor + 0.5);
    outBlue = (int)((float)blue * factor + 0.5);
   }
   else
   {
    // With zero alpha there is no divisor, so colour passes through unchanged.
    outRed = red;
    outGreen = green;
    outBlue = blue;
   }
   // Rounds to 8 bits: 65535 times scale plus 0.5 is about 255.5, which truncates to 255. Colour
   // above alpha can exceed that range; for example, red 40000 with alpha 20000 gives about 510,
   // hence the clamps below.
   outRed = (int)((float)outRed * scale + 0.5f);
   outGreen = (int)((float)outGreen * scale + 0.5f);
   outBlue = (int)((float)outBlue * scale + 0.5f);
   outAlpha = (int)((float)alpha * scale + 0.5f);
   if (outRed > 255)
   {
    outRed = 255;
   }
   if (outGreen > 255)
   {
    outGreen = 255;
   }
   if (outBlue > 255)
   {
    outBlue = 255;
   }
   if (outAlpha > 255)
   {
    outAlpha = 255;
   }
   int argb = (outAlpha << 24) | (outRed << 16) | (outGreen << 8) | outBlue;
   // index is passed by reference, so the caller sees it advanced by count.
   pixels[index++] = argb;
   offset += this.bytesPerPixel;
  }
  // Saved so the next call for this row continues from these sums.
  this.previousRed = red;
  this.previousGreen = green;
  this.previousBlue = blue;
  this.previousAlpha = alpha;
 }
 protected override void OnSegmentWrite(System.Collections.Generic.IList<byte> data, int offset, int line, int count)
 {
  int red, green, blue, alpha, pixel, deltaRed, deltaGreen, deltaBlue, deltaAlpha;
  bool littleEndian = this.isLittleEndian;
  red = this.previousRed;
  green = this.previousGreen;
  blue = this.previousBlue;
  alpha = this.previousAlpha;
  for (pixel = 0; pixel < count; pixel++)
  {
   if (littleEndian)
   {
    deltaRed = data[offset + 1] << 8 | data[offset + 0];
    deltaGreen = data[offset + 3] << 8 | data[offset + 2];
    deltaBlue = data[offset + 5] << 8 | data[offset + 4];
    deltaAlpha = data[offset + 7] << 8 | data[offset + 6];
   }
   else
   {
    deltaRed = data[offset + 0] << 8 | data[offset + 1];
    deltaGreen = data[offset + 2] << 8 | data[offset + 3];
    deltaBlue = data[offset + 4] << 8 | data[offset + 5];
    deltaAlpha = data[offset + 6] << 8 | data[offset + 7];
   }
   red = red + deltaRed & 65535;
   green = green + deltaGreen & 65535;
   blue = blue + deltaBlue & 65535;
   alpha = alpha + deltaAlpha & 65535;
   offset += this.bytesPerPixel;
  }
  this.previousRed = red;
  this.previousGreen = green;
  this.previousBlue = blue;
  this.previousAlpha = alpha;
 }
 protected override void OnRowStart()
 {
  this.previousAlpha = 0;
  this.previousRed = 0;
  this.previousGreen = 0;
  this.previousBlue = 0;
 }
}
