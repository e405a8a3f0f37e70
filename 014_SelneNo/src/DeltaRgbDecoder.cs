/*
 * Decodes rows of delta-coded YCbCr pixels into opaque 32-bit ARGB values. Each sample is stored
 * as a byte difference from the previous pixel's sample. lastY, lastCb and lastCr carry the
 * running totals between WritePixels and CopyPixels calls within a row, and BeginRow resets them
 * to zero. Conversion goes through the base class's lookupTable, and each channel is clamped to
 * 0..255.
 */
using SelneNo;

internal sealed class DeltaRgbDecoder : YCbCrLookupTableBase
{
      private readonly int bytesPerPixel;

      private byte lastY;

      private byte lastCb;

      private byte lastCr;

      public DeltaRgbDecoder(int bitsPerPixel, int width, int height, Rectangle bounds, TiffOptionsSnapshot options)
            : base(bitsPerPixel, width, height, bounds, options)
      {
            // Only the first three bytes of each pixel are read; at 32 bits per pixel this stride
            // skips the fourth.
            this.bytesPerPixel = bitsPerPixel / 8;
      }

      protected sealed override void WritePixels(object buffer, ref int count, byte[] sourceBuffer, int startIndex, int srcSamplesPerPixel, int xCount)
      {
            int[] pixels = (int[])buffer;
            int y = this.lastY;
            int cb = this.lastCb;
            int cr = this.lastCr;
            int[] table = this.lookupTable;
            for (int i = 0; i < xCount; i++)
            {
                  // The byte cast wraps the running sum modulo 256: a previous Y of 10 plus a
                  // delta of 250 gives 4.
                  y = (byte)(sourceBuffer[startIndex] + y);
                  cb = (byte)(sourceBuffer[startIndex + 1] + cb);
                  cr = (byte)(sourceBuffer[startIndex + 2] + cr);
                  // Addition binds tighter than the shift, so the table terms are summed as
                  // fixed-point values with 16 fraction bits and then shifted. The table is read
                  // as seven 256-entry sections at offsets 0 to 1536.
                  int red = table[y] + table[cr + 768] >> 16;
                  int green = table[y + 256] + table[cb + 1024] + table[cr + 1280] >> 16;
                  int blue = table[y + 512] + table[cb + 1536] >> 16;
                  if (red < 0)
                  {
                        red = 0;
                  }
                  else if (red > 255)
                  {
                        red = 255;
                  }
                  if (green < 0)
                  {
                        green = 0;
                  }
                  else if (green > 255)
                  {
                        green = 255;
                  }
                  if (blue < 0)
                  {
                        blue = 0;
                  }
                  else if (blue > 255)
                  {
                        blue = 255;
                  }
                  red <<= 16;
                  green <<= 8;
                  // -16777216 sets alpha to 255.
                  int argb = -16777216 | red | green | blue;
                  pixels[count++] = argb;
                  startIndex += this.bytesPerPixel;
            }
            this.lastY = (byte)y;
            this.lastCb = (byte)cb;
            this.lastCr = (byte)cr;
      }

      protected sealed override void CopyPixels(byte[] buffer, int startIndex, int count, int width)
      {
            // Skipped pixels still advance the running sums; otherwise the next decoded pixel
            // would add its delta to a stale base.
            int y = this.lastY;
            int cb = this.lastCb;
            int cr = this.lastCr;
            for (int i = 0; i < width; i++)
            {
                  y = (byte)(buffer[startIndex] + y);
                  cb = (byte)(buffer[startIndex + 1] + cb);
                  cr = (byte)(buffer[startIndex + 2] + cr);
                  startIndex += this.bytesPerPixel;
            }
            this.lastY = (byte)y;
            this.lastCb = (byte)cb;
            this.lastCr = (byte)cr;
      }

      protected sealed override void BeginRow()
      {
            this.lastY = 0;
            this.lastCb = 0;
            this.lastCr = 0;
      }
}
