/*
 * Unpacks 4-byte pixels stored as blue, green, red and a fourth byte into packed ARGB integers.
 * Both methods test the same header condition. When it holds, the fourth byte is ignored and alpha
 * is set to 255; otherwise the fourth byte becomes alpha.
 */
#nullable disable

#nullable enable
    internal sealed class PixelConverter : sF
    {
      public PixelConverter(SurfaceOwner owner, ByteBuffer buffer, DecodeOptions3 options)
        : base(owner, buffer, null, options)
      {
      }

      public override void ConvertPixels(int[] pixels, byte[] data, IntRect area, int offset)
      {
        int pixelCount = area.GetWidth() * area.GetHeight();
        int sourceIndex = 0;
        int targetIndex = 0;
        // Example: bytes 10, 20, 30, 40 give 0xFF1E140A on this path and 0x281E140A on the other.
        // The loop reads width times height pixels, 4 bytes each, starting at index 0.
        if (this.oes().lzy() == 0U && this.oes().d().c != (short) 17225 && this.oes().lzt().GetType() == typeof (BitmapInfoHeader) && (int) ((RecordHeader) this.oes().lzt()).GetFlags() == 40)
        {
          for (int pixel = 0; pixel < pixelCount; ++pixel)
          {
            byte blue = data[sourceIndex++];
            byte green = data[sourceIndex++];
            byte red = data[sourceIndex++];
            ++sourceIndex;
            int color = (int) byte.MaxValue << 24 | (int) red << 16 | (int) green << 8 | (int) blue;
            pixels[targetIndex++] = color;
          }
        }
        else
        {
          for (int pixel = 0; pixel < pixelCount; ++pixel)
          {
            byte blue = data[sourceIndex++];
            byte green = data[sourceIndex++];
            byte red = data[sourceIndex++];
            int color = (int) data[sourceIndex++] << 24 | (int) red << 16 | (int) green << 8 | (int) blue;
            pixels[targetIndex++] = color;
          }
        }
      }

      public override void ForceOpaqueAlpha(byte[] data)
      {
        // Returns early unless the same condition as in ConvertPixels holds, then sets every
        // fourth byte from index 3 onward to 255.
        if (this.oes().lzy() != 0U || this.oes().d().c == (short) 17225 || !(this.oes().lzt().GetType() == typeof (BitmapInfoHeader)) || (int) ((RecordHeader) this.oes().lzt()).GetFlags() != 40)
          return;
        for (int index = 3; index < data.Length; index += 4)
          data[index] = byte.MaxValue;
      }
    }
