using System.Drawing.Imaging;

/// <summary>
/// Provides convenient access to the <code>ImageCodecInfo</code> encoders available in the system.
/// </summary>
[LabelAttribute2("Not needed on Java.")]
internal static class ImageCodecLookup
{
  static readonly GuidDictionary<ImageCodecInfo> imageEncodersByFormatID;
  /// <summary>
  /// Built once per AppDomain. If two encoders share a FormatID, the later one overwrites the
  /// earlier.
  /// </summary>
  static ImageCodecLookup()
  {
    imageEncodersByFormatID = new GuidDictionary<ImageCodecInfo>();
    foreach (var imageEncoder in ImageCodecInfo.GetImageEncoders())
    {
      imageEncodersByFormatID[imageEncoder.FormatID] = imageEncoder;
    }
  }

  /// <summary>
  /// ImageFormat.Guid is the key that matches an encoder's FormatID.
  /// </summary>
  public static ImageCodecInfo FindEncoder(ImageFormat format)
  {
    return imageEncodersByFormatID[format.Guid];
  }
}
