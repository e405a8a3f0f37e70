/*
 * Exposes U3D as the only handled format, accepts only U3dImage instances, and wraps each
 * converted image and its options in a new BoundsCalculator2.
 */
using ZenviNor;
using ZenviNor.FileFormats.U3d;
using System.Collections.Generic;

#nullable disable

internal sealed class U3dFormatProvider : ImageHandlerBase
{
  public List<FileFormat> GetSupportedFormats()
  {
    return new List<FileFormat>()
    {
      FileFormat.U3D
    };
  }

  public bool CanDecode(Image image)
  {
    return image is U3dImage;
  }

  public IRangeSet Convert(Image image, int options)
  {
    // Any other image type throws InvalidCastException here, so CanDecode should be checked first.
    return new BoundsCalculator2((U3dImage) image, options);
  }
}
