/*
 * Converts a System.Drawing Bitmap into an array of packed 32-bit ARGB ints, one per pixel in
 * row-major order at index y * Width + x. ConvertToArgb picks a decoder by the bitmap's pixel
 * format. Each decoder locks the whole bitmap read-only in that same format and copies
 * Math.Abs(stride) * Height bytes into a managed buffer. It then decodes every pixel from byte
 * offset y * |stride| plus that pixel's byte position in the row, and unlocks. The 24bpp, 48bpp,
 * 16bpp RGB and grayscale decoders leave the top byte 0, and the indexed decoders take whole
 * colours, alpha included, from the bitmap palette.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.Runtime.InteropServices;

internal sealed class PixelConverter2
{
  public static int[] ConvertToArgb(Bitmap bitmap) 
  {
    int[] result = new int[bitmap.Width * bitmap.Height];
    // Each case replaces result with its decoder's array. The default label sits among the cases
    // but only catches formats that no case names; those, like 32bpp ARGB and PARGB, are read as 4
    // bytes per pixel in blue, green, red, alpha order. Formats listed after default, such as
    // 48bpp and 64bpp, still reach their own cases.
    switch (bitmap.PixelFormat)
    {
      case PixelFormat.Format1bppIndexed:
        result = Convert1bppIndexed(bitmap); 
        break;
      case PixelFormat.Format4bppIndexed:
        result = Convert4bppIndexed(bitmap); 
        break;
      case PixelFormat.Format8bppIndexed:
        result = Convert8bppIndexed(bitmap); 
        break;
      case PixelFormat.Format16bppGrayScale:
        result = Convert16bppGrayScale(bitmap); 
        break;
      case PixelFormat.Format16bppRgb555:
        result = Convert16bppRgb555(bitmap); 
        break;
      case PixelFormat.Format16bppRgb565:
        result = Convert16bppRgb565(bitmap); 
        break;
      case PixelFormat.Format16bppArgb1555:
        result = Convert16bppArgb1555(bitmap); 
        break;
      case PixelFormat.Format24bppRgb:
        result = Convert24bppRgb(bitmap); 
        break;
      case PixelFormat.Format32bppRgb:
        result = Convert32bppRgb(bitmap); 
        break;
      case PixelFormat.Format32bppArgb:
      case PixelFormat.Format32bppPArgb:
      default:
        result = Convert32bppArgb(bitmap); 
        break;
      case PixelFormat.Format48bppRgb:
        result = Convert48bppRgb(bitmap); 
        break;
      case PixelFormat.Format64bppArgb:
      case PixelFormat.Format64bppPArgb:
        result = Convert64bppArgb(bitmap); 
        break;
    }
    return result;
  }
  /// <summary>
  /// A 64bpp pixel is 8 bytes holding four 16-bit words in blue, green, red, alpha order;
  /// BitConverter reads each word and the shift below reduces it to a byte.
  /// </summary>
  private static int[] Convert64bppArgb(Bitmap bitmap) 
  {
    byte[] buffer;
    int y, x, offset;
    BitmapData data;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    // The buffer takes every row with its padding, because stride is the row length in bytes and
    // can exceed Width times the pixel size.
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x * 8;
        // Row y starts at y * |stride| and pixel x sits 8 bytes per pixel further on; for example
        // x = 2 in row 1 with stride 40 reads bytes 56 to 63.
        offset = y * Math.Abs(stride) + column;
        // Shifting right by 5 takes the top bits of a value assumed to be at most 13 bits; for
        // example 8191 >> 5 = 255, while a larger value such as 8192 is capped at 255.
        byte blue = (byte)Math.Min(255, BitConverter.ToUInt16(buffer, offset) >> 5);
        byte green = (byte)Math.Min(255, BitConverter.ToUInt16(buffer, offset + 2) >> 5);
        byte red = (byte)Math.Min(255, BitConverter.ToUInt16(buffer, offset + 4) >> 5);
        byte alpha = (byte)Math.Min(255, BitConverter.ToUInt16(buffer, offset + 6) >> 5);
        // With alpha shifted into the top byte, the int is negative whenever alpha is 128 or more;
        // for example alpha 255 and red 255 with green and blue 0 give 0xFFFF0000.
        pixels[index] = alpha << 24 | red << 16 | green << 8 | blue;
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// Six bytes per pixel hold three 16-bit words in blue, green, red order, scaled down with the
  /// same shift and cap as the 64bpp decoder.
  /// </summary>
  private static int[] Convert48bppRgb(Bitmap bitmap) 
  {
    byte[] buffer;
    int y, x;
    BitmapData data;
    int offset;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x * 6;
        offset = y * Math.Abs(stride) + column;
        byte blue = (byte)Math.Min(255, BitConverter.ToUInt16(buffer, offset) >> 5);
        byte green = (byte)Math.Min(255, BitConverter.ToUInt16(buffer, offset + 2) >> 5);
        byte red = (byte)Math.Min(255, BitConverter.ToUInt16(buffer, offset + 4) >> 5);
        // No alpha word exists here, so the top byte stays 0.
        pixels[index] = red << 16 | green << 8 | blue;
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// Four bytes per pixel in blue, green, red, alpha order, packed without any scaling.
  /// </summary>
  private static int[] Convert32bppArgb(Bitmap bitmap) 
  {
    byte[] buffer;
    int y, x, offset;
    BitmapData data;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x * 4;
        offset = y * Math.Abs(stride) + column;
        byte blue = buffer[offset];
        byte green = buffer[offset + 1];
        byte red = buffer[offset + 2];
        byte alpha = buffer[offset + 3];
        // For example bytes 0x10, 0x20, 0x30, 0xFF give 0xFF302010.
        pixels[index] = alpha << 24 | red << 16 | green << 8 | blue;
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// Decodes exactly as the 32bpp ARGB path: byte 3 of each pixel goes into the top byte as stored
  /// and is not replaced by 255.
  /// </summary>
  private static int[] Convert32bppRgb(Bitmap bitmap) 
  {
    byte[] buffer;
    int y, x, offset;
    BitmapData data;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x * 4;
        offset = y * Math.Abs(stride) + column;
        byte blue = buffer[offset];
        byte green = buffer[offset + 1];
        byte red = buffer[offset + 2];
        byte alpha = buffer[offset + 3];
        pixels[index] = alpha << 24 | red << 16 | green << 8 | blue;
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// Three bytes per pixel in blue, green, red order; with no alpha source the top byte stays 0.
  /// </summary>
  private static int[] Convert24bppRgb(Bitmap bitmap) 
  {
    byte[] buffer;
    int y, x;
    BitmapData data;
    int offset;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x * 3;
        // Pixel x begins 3 bytes per pixel into its row; for example x = 5 begins at byte 15 of
        // row y.
        offset = y * Math.Abs(stride) + column;
        byte blue = buffer[offset];
        byte green = buffer[offset + 1];
        byte red = buffer[offset + 2];
        // For example bytes 0x10, 0x20, 0x30 give 0x00302010.
        pixels[index] = red << 16 | green << 8 | blue;
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// Two bytes per pixel in a little-endian word; the 5-bit channels are scaled to 0..255 and the
  /// top bit is alpha.
  /// </summary>
  private static int[] Convert16bppArgb1555(Bitmap bitmap) 
  {
    byte[] buffer;
    int y, x, offset;
    BitmapData data;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x * 2;
        offset = y * Math.Abs(stride) + column;
        ushort word = BitConverter.ToUInt16(buffer, offset);
        // The factor is 255/31, so a 5-bit value spans 0..255. Adding 0.5 before the truncating
        // byte cast rounds to the nearest value: 31 gives 255.5 and casts to 255, and 16 gives
        // 132.1 and casts to 132.
        byte blue = (byte)((word & 31) * 8.225806451612902 + 0.5);
        byte green = (byte)((word >> 5 & 31) * 8.225806451612902 + 0.5);
        byte red = (byte)((word >> 10 & 31) * 8.225806451612902 + 0.5);
        // Bit 15 is the one-bit alpha.
        byte alpha = (byte)(word >> 15 & 1);
        var color = red << 16 | green << 8 | blue;
        // A set alpha bit gives alpha 255 and a clear one gives alpha 0. 0xFF000000 is a uint, so
        // the OR is done in long and the int cast keeps the low 32 bits; for example color
        // 0x102030 becomes 0xFF102030.
        pixels[index] = alpha == 0 ? color : (int)(0xFF000000 | color);
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// The little-endian word holds blue in bits 0 to 4, green in bits 5 to 10 and red in bits 11 to
  /// 15; each channel is scaled to 0..255.
  /// </summary>
  private static int[] Convert16bppRgb565(Bitmap bitmap) 
  {
    byte[] buffer;
    int y, x, offset;
    BitmapData data;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x * 2;
        offset = y * Math.Abs(stride) + column;
        ushort word = BitConverter.ToUInt16(buffer, offset);
        // Blue is the low 5 bits, scaled by 255/31 with round-to-nearest as in the 1555 decoder.
        byte blue = (byte)((word & 31) * 8.225806451612902 + 0.5);
        // Green is the 6 bits at positions 5 to 10 of the word.
        byte green = (byte)((word >> 5 & 63) * 4.047619047619048 + 0.5);
        // Red takes the top 5 bits; for example word 0xF800 gives red 255 with green and blue 0,
        // which packs to 0x00FF0000.
        byte red = (byte)((word >> 11 & 31) * 8.225806451612902 + 0.5);
        pixels[index] = red << 16 | green << 8 | blue;
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// Works like the 1555 decoder except that bit 15 is ignored and the top byte stays 0; each 5-bit
  /// channel is scaled by 255/31.
  /// </summary>
  private static int[] Convert16bppRgb555(Bitmap bitmap) 
  {
    byte[] buffer;
    int y, x, offset;
    BitmapData data;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x * 2;
        offset = y * Math.Abs(stride) + column;
        ushort word = BitConverter.ToUInt16(buffer, offset);
        byte blue = (byte)((word & 31) * 8.225806451612902 + 0.5);
        byte green = (byte)((word >> 5 & 31) * 8.225806451612902 + 0.5);
        // Red is bits 10 to 14; for example word 0x7C00 gives 0x00FF0000.
        byte red = (byte)((word >> 10 & 31) * 8.225806451612902 + 0.5);
        pixels[index] = red << 16 | green << 8 | blue;
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// The 16-bit sample is scaled to its top 8 bits, so each channel stays within its own byte; for
  /// example gray 0x0100 gives 0x010101.
  /// </summary>
  private static int[] Convert16bppGrayScale(Bitmap bitmap) 
  {
    int y, x;
    BitmapData data;
    byte[] buffer;
    ushort gray;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x * 2;
        int offset = y * Math.Abs(stride) + column;
        // After the shift by 8, gray always fits in 0..255, so no cap is needed.
        gray = (ushort)(BitConverter.ToUInt16(buffer, offset) >> 8);
        // The same byte fills red, green and blue, and the top byte stays 0.
        pixels[index] = gray << 16 | gray << 8 | gray;
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// One byte per pixel, used as an index into the bitmap palette.
  /// </summary>
  private static int[] Convert8bppIndexed(Bitmap bitmap) 
  {
    int y, x;
    BitmapData data;
    byte[] buffer;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    try
    {
      for (y = 0; y < bitmap.Height; y += 1)
      {
        for (x = 0; x < bitmap.Width; x += 1)
        {
          int index = y * bitmap.Width + x;
          int column = x;
          int offset = y * Math.Abs(stride) + column;
          byte paletteIndex = buffer[offset];
          // ToArgb packs the palette colour with its own alpha. A byte at or past the palette
          // length makes the array lookup throw, and the finally block still unlocks the bitmap.
          pixels[index] = bitmap.Palette.Entries[paletteIndex].ToArgb();
        }}
    }
    finally
    {
      bitmap.UnlockBits(data);
    }
    return pixels;
  }
  /// <summary>
  /// Two pixels share each byte: an even x uses the high nibble and an odd x the low nibble.
  /// </summary>
  private static int[] Convert4bppIndexed(Bitmap bitmap) 
  {
    int y, x;
    BitmapData data;
    byte[] buffer;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int index = y * bitmap.Width + x;
        int column = x / 2;
        int nibble = x % 2;
        int offset = y * Math.Abs(stride) + column;
        byte value = buffer[offset];
        // The shift binds tighter than the &, so the byte is shifted by 4 for even x or 0 for odd
        // x and then masked to 4 bits; for example byte 0x3A gives index 3 at x = 4 and index 10
        // at x = 5.
        pixels[index] = bitmap.Palette.Entries[(value >> 4 * (1 - nibble) & 15)].ToArgb();
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
  /// <summary>
  /// Eight pixels share each byte, and the leftmost pixel is in the most significant bit.
  /// </summary>
  private static int[] Convert1bppIndexed(Bitmap bitmap) 
  {
    int y, x;
    BitmapData data;
    byte[] buffer;
    int[] pixels = new int[bitmap.Width * bitmap.Height];
    data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
    int stride = data.Stride;
    IntPtr scan0 = data.Scan0;
    buffer = new byte[Math.Abs(stride) * bitmap.Height];
    Marshal.Copy(scan0, buffer, 0, buffer.Length);
    for (y = 0; y < bitmap.Height; y += 1)
    {
      for (x = 0; x < bitmap.Width; x += 1)
      {
        int bit;
        int index = y * bitmap.Width + x;
        int column = x / 8;
        bit = x % 8;
        int offset = y * Math.Abs(stride) + column;
        // Subtraction binds tighter than the shift, so the mask is 1 << (7 - bit), and shifting
        // the masked bit back down yields 0 or 1; for example x = 10 reads bit 5 of byte 1 in the
        // row, so byte 0x20 gives index 1.
        int paletteIndex = (buffer[offset] & 1 << 7 - bit) >> 7 - bit;
        pixels[index] = bitmap.Palette.Entries[paletteIndex].ToArgb();
      }}
    bitmap.UnlockBits(data);
    return pixels;
  }
}
