internal static partial class PsdRgbExporter
{
  /// <summary>
  /// Returns a buffer of 10 + 2 × width × height + width bytes: height and width as 32-bit values
  /// at offsets 0 and 4, the 16-bit value 3 at offset 8, then the red plane from offset 10 and the
  /// green plane directly after it. Every size step uses checked arithmetic and turns overflow into
  /// InvalidOperationException. For a 4 × 2 image, byteCount is 8, the buffer is 30 bytes long, red
  /// fills bytes 10–17 and green fills bytes 18–25.
  /// </summary>
  public static byte[] ExportRgbBytes(Aspose.PSD.FileFormats.Psd.PsdImage image)
  {
    PsdRgbExporter.ValidateImage(image);
    int width = image.Width;
    int height = image.Height;
    int byteCount;
    try
    {
      byteCount = checked (width * height);
    }
    catch (System.OverflowException ex)
    {
      throw new System.InvalidOperationException(StringTable.DecodeString(2109647118));
    }
    int outputLength;
    try
    {
      outputLength = checked (10 + byteCount * 2 + width);
    }
    catch (System.OverflowException ex)
    {
      throw new System.InvalidOperationException(StringTable.DecodeString(2109646938));
    }
    byte[] redPlane;
    byte[] greenPlane;
    PsdRgbExporter.LoadPlanes(image, width, height, out redPlane, out greenPlane);
    // Both planes must exist and each must hold exactly width × height bytes; anything else
    // returned by LoadPlanes throws.
    if (redPlane == null || greenPlane == null || redPlane.Length != byteCount || greenPlane.Length != byteCount)
      throw new System.InvalidOperationException(StringTable.DecodeString(2109646953));
    byte[] numArray = new byte[outputLength];
    // Multi-byte header fields are stored least significant byte first.
    PsdRgbExporter.WriteUInt32(numArray, 0, (uint) height);
    PsdRgbExporter.WriteUInt32(numArray, 4, (uint) width);
    PsdRgbExporter.WriteUInt16(numArray, 8, (ushort) 3);
    System.Buffer.BlockCopy((System.Array) redPlane, 0, (System.Array) numArray, 10, byteCount);
    System.Buffer.BlockCopy((System.Array) greenPlane, 0, (System.Array) numArray, 10 + byteCount, byteCount);
    return numArray;
  }

  /// <summary>
  /// Validates that the image meets 8-bit RGB preconditions.
  /// No pixel loading is performed.
  /// </summary>
  private static void ValidateImage(Aspose.PSD.FileFormats.Psd.PsdImage image)
  {
    if (image == null)
      throw new System.ArgumentNullException(StringTable.DecodeString(2109648815));
    if (image.Disposed)
      throw new System.ObjectDisposedException(StringTable.DecodeString(2109648858));
    if (image.Width <= 0 || image.Height <= 0)
      throw new System.InvalidOperationException(StringTable.DecodeString(2109648844));
    if (image.BitsPerChannel != 8)
      throw new System.NotSupportedException(StringTable.DecodeString(2109648650));
    if (image.ColorMode != Aspose.PSD.FileFormats.Psd.ColorModes.Rgb)
      throw new System.NotSupportedException(StringTable.DecodeString(2109648710));
  }

  /// <summary>
  /// Loads the whole image once as 24-bit RGB rows of width × 3 bytes into a
  /// PartialRawDataCollector, then takes the planes from its iwc() and iwd(). If apic() is false
  /// after loading, it throws InvalidOperationException.
  /// </summary>
  private static void LoadPlanes(Aspose.PSD.FileFormats.Psd.PsdImage image, int width, int height, out byte[] redPlane, out byte[] greenPlane)
  {
    int lineSize;
    try
    {
      // Rgb24Bpp uses three bytes per pixel, so a width of 1000 gives a 3000-byte line.
      lineSize = checked (width * 3);
    }
    catch (System.OverflowException ex)
    {
      throw new System.InvalidOperationException(StringTable.DecodeString(2109648540));
    }
    Aspose.PSD.RawDataSettings rawDataSettings = new Aspose.PSD.RawDataSettings();
    rawDataSettings.PixelDataFormat = Aspose.PSD.PixelDataFormat.Rgb24Bpp;
    rawDataSettings.LineSize = lineSize;
    PsdRgbExporter.PartialRawDataCollector rawPlaneLoader = new PsdRgbExporter.PartialRawDataCollector(width, height);
    image.LoadRawData(image.Bounds, rawDataSettings, (Aspose.PSD.IPartialRawDataLoader) rawPlaneLoader);
    if (!rawPlaneLoader.apic())
      throw new System.InvalidOperationException(StringTable.DecodeString(2109648595));
    redPlane = rawPlaneLoader.iwc();
    greenPlane = rawPlaneLoader.iwd();
  }

  private static void WriteUInt16(byte[] destination, int offset, ushort value)
  {
    destination[offset] = (byte) value;
    destination[offset + 1] = (byte) ((uint) value >> 8);
  }

  /// <summary>
  /// Little-endian order: 0x01020304 is stored as the bytes 04, 03, 02, 01.
  /// </summary>
  private static void WriteUInt32(byte[] destination, int offset, uint value)
  {
    destination[offset] = (byte) value;
    destination[offset + 1] = (byte) (value >> 8);
    destination[offset + 2] = (byte) (value >> 16);
    destination[offset + 3] = (byte) (value >> 24);
  }

  private sealed partial class PartialRawDataCollector : Aspose.PSD.IPartialRawDataLoader
  {
    private readonly int width;

    private readonly int height;

    private readonly byte[] redPlane;

    private readonly byte[] greenPlane;

    /// <summary>
    /// One flag per pixel of the width × height area, allocated alongside the two planes.
    /// </summary>
    private readonly bool[] filledPixels;

    private int filledCount;

    /// <summary>
    /// Allocates the two planes and the flag array at width × height entries each; an overflowing
    /// product throws InvalidOperationException before anything is allocated.
    /// </summary>
    public PartialRawDataCollector(int width, int height)
    {
      int length;
      try
      {
        length = checked (width * height);
      }
      catch (System.OverflowException ex)
      {
        throw new System.InvalidOperationException(StringTable.DecodeString(2109647118));
      }
      this.width = width;
      this.height = height;
      redPlane = new byte[length];
      greenPlane = new byte[length];
      filledPixels = new bool[length];
    }

    /// <summary>
    /// Both Process overloads hand the rectangle, buffer, point and size to the same iwc handler.
    /// </summary>
    public void Process(Aspose.PSD.Rectangle rect, byte[] buffer, Aspose.PSD.Point point, Aspose.PSD.Point size)
    {
      iwc(rect, buffer, point, size);
    }

    public void Process(Aspose.PSD.Rectangle rect, byte[] buffer, Aspose.PSD.Point point, Aspose.PSD.Point size, Aspose.PSD.LoadOptions options)
    {
      iwc(rect, buffer, point, size);
    }
  }
}
