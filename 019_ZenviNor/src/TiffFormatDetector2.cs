/*
 * Detects a TIFF stream from its first four bytes and supplies a new TIFF loader on request.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
using System;

internal sealed class TiffFormatDetector2 : IStreamLoader2, IDataProvider
{
  public ImageFormat5 GetFormat()
  {
    return ImageFormat5.Tiff;
  }

  // Reads 4 bytes header at stream start and validates TIFF byte-order + magic 42.
  public bool TryLoad(StreamContainer streamContainer, EntityAppearance stream)
  {
    // A stream shorter than four bytes fails before any read; otherwise the position is reset to 0
    // and is not restored afterwards.
    if (streamContainer.Length < 4L)
      return false;
    streamContainer.Position = 0L;
    byte[] numArray = new byte[4];
    streamContainer.Read(numArray, 0, 4);
    TiffByteOrder tiffByteOrder = (TiffByteOrder) BitConverter.ToInt16(numArray, 0);
    // The magic number is read in the declared byte order, while the byte-order mark reads the
    // same either way because each TIFF mark repeats one byte.
    short magic = tiffByteOrder == TiffByteOrder.BigEndian ? BigEndianConverter.ReadInt16BigEndian(numArray, 2) : BitConverter.ToInt16(numArray, 2);
    return Enum.IsDefined(typeof (TiffByteOrder), (object) tiffByteOrder) && magic == 42;
  }

  public IShapeReader GetLoadResult()
  {
    return (IShapeReader) new TiffImageLoader2();
  }
}
