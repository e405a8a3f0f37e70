/// <summary>
/// Turns pixels stored as four 16-bit channels, in red, green, blue, alpha order, into packed
/// 32-bit ARGB ints. It reads either byte order and scales each channel to 8 bits with rounding.
/// </summary>
internal sealed class Rgba16Unpacker : PixelDecoderBase
  {
    private readonly int bytesPerPixel;
    private readonly bool littleEndian;

    public Rgba16Unpacker(int bitsPerPixel, int width, int height, IntRect bounds, ByteOrder byteOrder)
      : base(bitsPerPixel, width, height, bounds)
    {
      this.littleEndian = byteOrder == ByteOrder.LittleEndian;
      this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void UnpackPixels16(object target, ref int targetIndex, byte[] data, int dataOffset, int dataLength, int count)
    {
      int[] pixels = (int[]) target;
      bool isLittleEndian = this.littleEndian;
      // The scale maps 65535 to 255: 65535 × 0.0038910506 + 0.5 is about 255.5, which truncates to
      // 255.
      float scale = 0.0038910506f;
      for (int i = 0; i < count; ++i)
      {
        int red;
        int green;
        int blue;
        int alpha;
        if (isLittleEndian)
        {
          // Low byte first: the bytes 0x34, 0x12 give 0x1234.
          red = data[dataOffset + 1] << 8 | data[dataOffset];
          green = data[dataOffset + 3] << 8 | data[dataOffset + 2];
          blue = data[dataOffset + 5] << 8 | data[dataOffset + 4];
          alpha = data[dataOffset + 7] << 8 | data[dataOffset + 6];
        }
        else
        {
          red = data[dataOffset] << 8 | data[dataOffset + 1];
          green = data[dataOffset + 2] << 8 | data[dataOffset + 3];
          blue = data[dataOffset + 4] << 8 | data[dataOffset + 5];
          alpha = data[dataOffset + 6] << 8 | data[dataOffset + 7];
        }
        int r = (int) (red * scale + 0.5f);
        int g = (int) (green * scale + 0.5f);
        int b = (int) (blue * scale + 0.5f);
        int a = (int) (alpha * scale + 0.5f);
        // These clamps keep each channel within one byte before packing.
        if (a > 255)
          a = 255;
        if (r > 255)
          r = 255;
        if (g > 255)
          g = 255;
        if (b > 255)
          b = 255;
        // Alpha takes the top byte: a 255, r 16, g 32 and b 48 pack to 0xFF102030.
        pixels[targetIndex++] = a << 24 | r << 16 | g << 8 | b;
        // Channels are read from the first 8 bytes of each pixel, but the step to the next pixel
        // is bitsPerPixel / 8.
        dataOffset += this.bytesPerPixel;
      }
    }
  }
