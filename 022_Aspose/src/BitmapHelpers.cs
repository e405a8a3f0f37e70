/*
 * Helpers that turn raw pixel bytes into image byte arrays. CreateBitmapFromPixels fills a 32-bit
 * bitmap starting from its bottom row and returns it encoded as PNG. BuildImageHeader puts a file
 * header, a 12-byte info header and an optional palette in front of the pixel data. The
 * little-endian writers move a shared position through the buffer, so each field lands right after
 * the previous one.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal static class BitmapHelpers
{
  /// <summary>
  /// Maps 1, 4, 8, 16 and 24 to their BitDepth members, and any other count, such as 0 or 32, falls
  /// through to Bits32.
  /// </summary>
  public static BitDepth PixelFormatFromBits(int bitsPerPixel)
  {
    switch (bitsPerPixel)
    {
      case 1:
        return BitDepth.Bits1;
      case 4:
        return BitDepth.Bits4;
      case 8:
        return BitDepth.Bits8;
      case 16:
        return BitDepth.Bits16;
      case 24:
        return BitDepth.Bits24;
      default:
        return BitDepth.Bits32;
    }
  }

  public static unsafe byte[] CreateBitmapFromPixels(int width, int height, byte[] pixelData)
  {
    using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
    {
      int num = 0;
      BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
      int pixelFormatSize = Image.GetPixelFormatSize(bitmap.PixelFormat) / 8;
      int height1 = bitmapData.Height;
      int num1 = bitmapData.Width * pixelFormatSize;
      byte* pointer1 = (byte*) bitmapData.Scan0.ToPointer();
      // Rows are filled from the last scan line upward, so pixelData must hold rows bottom-up,
      // each exactly width*4 bytes with no padding, and at least width*height*4 bytes in all.
      for (int index1 = height1 - 1; index1 >= 0; --index1)
      {
        byte* pointer2 = pointer1 + index1 * bitmapData.Stride;
        for (int index2 = 0; index2 < num1; ++index2)
          pointer2[index2] = pixelData[num++];
      }
      bitmap.UnlockBits(bitmapData);
      using (MemoryStream memoryStream = new MemoryStream())
      {
        bitmap.Save(memoryStream, ImageFormat.Png);
        return memoryStream.ToArray();
      }
    }
  }

  public static byte[] BuildImageHeader(short width, short height, int bpp, byte[] palette, byte[] pixelData)
  {
    BitDepth bitDepth = BitmapHelpers.PixelFormatFromBits(bpp);
    int num = palette != null ? palette.Length : 0;
    // The size is the pixel data plus 14 file-header bytes, 12 info-header bytes and the palette;
    // a 1024-byte palette, for example, gives a data offset of 26 + 1024 = 1050.
    byte[] sourceArray = new byte[pixelData.Length + 14 + 12 + num];
    int offset = 0;
    BitmapFileHeader fileHeader = new BitmapFileHeader();
    fileHeader.FileSize(pixelData.Length);
    fileHeader.DataOffset(26 + num);
    fileHeader.WriteTo(sourceArray, ref offset);
    // The 12-byte block holds its own size, a 16-bit width and height, a plane count of 1 and the
    // BitDepth value, in that order.
    BitmapHelpers.WriteInt32(sourceArray, ref offset, 12);
    BitmapHelpers.WriteInt16(sourceArray, ref offset, width);
    BitmapHelpers.WriteInt16(sourceArray, ref offset, height);
    BitmapHelpers.WriteInt16(sourceArray, ref offset, (short) 1);
    BitmapHelpers.WriteInt16(sourceArray, ref offset, (short) bitDepth);
    if (palette != null)
    {
      Array.Copy(palette, 0, sourceArray, offset, num);
      offset += num;
    }
    Array.Copy(pixelData, 0, sourceArray, offset, pixelData.Length);
    return sourceArray;
  }

  /// <summary>
  /// Writes the value little-endian: 12 becomes 0C 00 00 00, and position advances by 4.
  /// </summary>
  public static void WriteInt32(byte[] buffer, ref int position, int value)
  {
    buffer[position++] = (byte) value;
    buffer[position++] = (byte) (value >> 8);
    buffer[position++] = (byte) (value >> 16);
    buffer[position++] = (byte) (value >> 24);
  }

  public static void WriteInt16(byte[] buffer, ref int position, short value)
  {
    buffer[position++] = (byte) value;
    buffer[position++] = (byte) (value >> 8);
  }
}
