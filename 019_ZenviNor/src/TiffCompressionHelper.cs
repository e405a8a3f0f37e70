/*
 * Encodes canvases through the standard encoder profiles and later rewrites the first parameter of
 * an encoded image. CreateEncodedImage first converts the canvas to 1 bit per pixel when the
 * compression is bitonal, then writes a TIFF. It returns a ComponentSet holding the canvas, the
 * compression and the parameter collection. UpdateImageData and ResetDataFormat take such a set,
 * replace the value of its first parameter and apply it again. SaveWithCompression writes a JPEG,
 * with one retry.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

internal static class TiffCompressionHelper
{
  /// <summary>
  /// A compression with no entry here makes the cast in GetCompressionFlag throw, because the
  /// Hashtable indexer returns null.
  /// </summary>
  private static readonly Hashtable compressionMap;

  static TiffCompressionHelper()
  {
    TiffCompressionHelper.compressionMap = new Hashtable();
    TiffCompressionHelper.compressionMap.Add((object) ImageCompression.None, (object) ImageOptionFlags.CompressionNone);
    TiffCompressionHelper.compressionMap.Add((object) ImageCompression.Rle, (object) ImageOptionFlags.CompressionRle);
    TiffCompressionHelper.compressionMap.Add((object) ImageCompression.Lzw, (object) ImageOptionFlags.CompressionLZW);
    TiffCompressionHelper.compressionMap.Add((object) ImageCompression.Ccitt3, (object) ImageOptionFlags.CompressionCCITT3);
    TiffCompressionHelper.compressionMap.Add((object) ImageCompression.Ccitt4, (object) ImageOptionFlags.CompressionCCITT4);
  }

  /// <summary>
  /// The first parameter carries dataLength under KnownId06. If the canvas write throws an
  /// ExternalException, the stream is rewound to 0 and the write is tried once more through a
  /// RasterImage3 copy, which is disposed afterwards. The rewind needs a seekable stream.
  /// </summary>
  public static void SaveWithCompression(Canvas2 canvas, Stream stream, int dataLength)
  {
    ProfileInfo profile = TiffCompressionHelper.GetProfile(ImageFormatId.GetJpeg());
    ParamCollection parameters = new ParamCollection();
    parameters.GetItems()[0] = new BinaryValue(FormatId.KnownId06, (long) dataLength);
    try
    {
      canvas.Write7(stream, profile, parameters);
    }
    catch (ExternalException)
    {
      stream.Position = 0L;
      using (RasterImage3 image = new RasterImage3(canvas))
        image.Write7(stream, profile, parameters);
    }
  }

  public static ComponentSet CreateEncodedImage(
    Canvas2 canvas,
    Stream stream,
    ImageCompression compression,
    bool isMasked)
  {
    // Bitonal compressions need 1bpp indexed pixels, so any other format is converted first. The
    // converted canvas is the one stored in the result.
    if (TiffCompressionHelper.IsBitonalCompression(compression) && canvas.GetHandle() != PixelFormat3.Format1bppIndexed)
      canvas = new BitmapPacker().ConvertToBitonal((RasterImage3) canvas);
    ParamCollection parameters = TiffCompressionHelper.BuildParameters(compression, isMasked);
    ProfileInfo profile = TiffCompressionHelper.GetProfile(ImageFormatId.GetTiff());
    canvas.Write7(stream, profile, parameters);
    ComponentSet imageData = default(ComponentSet);
    imageData.SetPrimary(canvas);
    imageData.SetSecondary(compression);
    imageData.SetTertiary(parameters);
    return imageData;
  }

  public static void UpdateImageData(Canvas2 canvas, ComponentSet imageData)
  {
    Canvas2 converted = null;
    // The temporary bitonal copy is disposed in finally. The canvas the caller passed in is not
    // disposed.
    if (TiffCompressionHelper.IsBitonalCompression(imageData.GetSecondary()) && canvas.GetHandle() != PixelFormat3.Format1bppIndexed)
      canvas = converted = new BitmapPacker().ConvertToBitonal((RasterImage3) canvas);
    // The first parameter keeps its id and gets the value 23. ResetDataFormat sets the same slot
    // to 20.
    imageData.GetTertiary().GetItems()[0] = new BinaryValue(imageData.GetTertiary().GetItems()[0].ToHandle(), 23L);
    try
    {
      imageData.GetPrimary().Apply(canvas, imageData.GetTertiary());
    }
    finally
    {
      converted?.Dispose();
    }
  }

  public static void ResetDataFormat(ComponentSet imageData)
  {
    imageData.GetTertiary().GetItems()[0] = new BinaryValue(imageData.GetTertiary().GetItems()[0].ToHandle(), 20L);
    imageData.GetPrimary().Apply(imageData.GetTertiary());
  }

  /// <summary>
  /// With a mask there are two parameters: a KnownId10 entry with value 18 first, then the
  /// compression. Without a mask there is only the compression parameter.
  /// </summary>
  private static ParamCollection BuildParameters(ImageCompression compression, bool isMasked)
  {
    BinaryValue compressionValue = new BinaryValue(FormatId.Default, (long) (int) TiffCompressionHelper.GetCompressionFlag(compression));
    if (isMasked)
    {
      ParamCollection maskedParameters = new ParamCollection(2);
      maskedParameters.GetItems()[0] = new BinaryValue(FormatId.KnownId10, 18L);
      maskedParameters.GetItems()[1] = compressionValue;
      return maskedParameters;
    }
    ParamCollection parameters = new ParamCollection();
    parameters.GetItems()[0] = compressionValue;
    return parameters;
  }

  private static ImageOptionFlags GetCompressionFlag(ImageCompression compression)
  {
    return (ImageOptionFlags) TiffCompressionHelper.compressionMap[(object) compression];
  }

  /// <summary>
  /// Searches the standard profiles linearly for a matching GUID. If none matches, an
  /// ArgumentException naming the format is thrown.
  /// </summary>
  private static ProfileInfo GetProfile(ImageFormatId format)
  {
    ProfileInfo[] profiles = ProfileInfo.GetStandardProfiles();
    for (int index = 0; index < profiles.Length; ++index)
    {
      if (profiles[index].GetDeviceGuid() == format.GetGuid())
        return profiles[index];
    }
    throw new ArgumentException(ResourceStrings2.GetString(-923703901) + format?.ToString() + ResourceStrings2.GetString(-923333581));
  }

  /// <summary>
  /// The unsigned cast makes values below 2 wrap to large numbers. So only underlying values 2, 3
  /// and 4 count as bitonal: for example 1 gives -1, which becomes 4294967295 and fails the check.
  /// </summary>
  private static bool IsBitonalCompression(ImageCompression compression)
  {
    return (uint) ((int) compression - 2) <= 2U;
  }
}
