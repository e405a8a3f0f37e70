/*
 * Decides whether image bytes can be passed on unchanged and, if not, re-encodes them.
 * ToSupportedFormat first runs the format-specific checks in IsSupported; bytes that fail are
 * decoded into an ImageBuffer and saved again by SaveToBytes, and a decode or save failure falls
 * back to resource bytes.
 */
using System.IO;

#nullable disable
namespace ZenviNor;

internal static class ImageDataHelper
{
  internal static byte[] SaveToBytes(ImageBuffer bmp)
  {
    MemoryStream memoryStream = new MemoryStream();
    // Jpeg, Png and Tiff keep their format, Gif becomes Png, and Bmp or any other format is saved
    // as JPEG at quality 100.
    switch (bmp.GetRawFormat())
    {
      case ImageFormat.Jpeg:
      case ImageFormat.Png:
      case ImageFormat.Tiff:
        bmp.Save((Stream) memoryStream, bmp.GetRawFormat());
        break;
      case ImageFormat.Gif:
        bmp.Save((Stream) memoryStream, ImageFormat.Png);
        break;
      case ImageFormat.Bmp:
      default:
        bmp.SaveJpeg(memoryStream, 100);
        break;
    }
    return BinaryUtil.ReadStreamBytes(memoryStream);
  }

  internal static byte[] ToSupportedFormat(byte[] fileBytes)
  {
    if (ImageDataHelper.IsSupported(fileBytes))
      return fileBytes;
    try
    {
      using (ImageBuffer bmp = new ImageBuffer(fileBytes))
        return ImageDataHelper.SaveToBytes(bmp);
    }
    catch
    {
      return BinaryUtil.ReadResourceBytes();
    }
  }

  /// <summary>
  /// Only the three detected formats can pass, each through its own structural check; anything else
  /// is always re-encoded.
  /// </summary>
  private static bool IsSupported(byte[] imageBytes)
  {
    switch (ImageFormatDetector.DetectFormat(imageBytes))
    {
      case ImageFormat.Jpeg:
        return ImageDataHelper.IsJpeg(imageBytes);
      case ImageFormat.Png:
        return ImageDataHelper.IsWebP(imageBytes);
      case ImageFormat.Tiff:
        return ImageDataHelper.IsSpecialFormat(imageBytes);
      default:
        return false;
    }
  }

  /// <summary>
  /// Skips the first two bytes, then walks marker segments, each followed by a length that includes
  /// its own two bytes. It returns true on a marker in 65504..65506 or 65517..65518 met before the
  /// first marker whose value masked with 65520 equals 65472 (other than 65476 and 65484), and
  /// false at that marker or when fewer than two bytes remain.
  /// </summary>
  internal static bool IsJpeg(byte[] imageBytes)
  {
    using (MemoryStream memoryStream = new MemoryStream(imageBytes))
    {
      BinaryStreamReader reader = new BinaryStreamReader((Stream) memoryStream);
      reader.ReadBigEndianUInt16();
      if (memoryStream.Length - memoryStream.Position < 2L)
        return false;
      ushort num = reader.ReadBigEndianUInt16();
      while ((num & 65520) != 65472 || num == 65476 || num == 65484)
      {
        // Casting the difference to uint turns values below the range start into large numbers, so
        // each comparison tests a small range in one step.
        if ((uint) (num - 65504) <= 2U || (uint) (num - 65517) <= 1U)
          return true;
        if (memoryStream.Length - memoryStream.Position < 2L)
          return false;
        ushort length = reader.ReadBigEndianUInt16();
        memoryStream.Seek((long) (length - 2), SeekOrigin.Current);
        if (memoryStream.Length - memoryStream.Position < 2L)
          return false;
        num = reader.ReadBigEndianUInt16();
      }
      return false;
    }
  }

  internal static bool IsWebP(byte[] imageBytes)
  {
    using (MemoryStream memoryStream = new MemoryStream(imageBytes))
    {
      BinaryStreamReader reader = new BinaryStreamReader((Stream) memoryStream);
      // Skips an 8-byte header, then reads chunks as a big-endian length and four-character type,
      // skipping the data plus four more bytes; only the first and last chunk types are compared
      // with the expected names.
      memoryStream.Position = 8L;
      string str1 = string.Empty;
      string str2 = string.Empty;
      bool flag = true;
      while (memoryStream.Position <= memoryStream.Length - 8L)
      {
        uint num = reader.ReadBigEndianUInt32();
        string str3 = new string(reader.ReadAsciiChars(4));
        if (flag)
        {
          str1 = str3;
          flag = false;
        }
        str2 = str3;
        memoryStream.Seek((long) (num + 4U), SeekOrigin.Current);
      }
      return str1 == ResourceStrings2.GetString(-923527901) && str2 == ResourceStrings2.GetString(-923527875);
    }
  }

  internal static bool IsSpecialFormat(byte[] imageBytes)
  {
    return new TiffImageHeader(imageBytes).IsSupported();
  }
}
