/*
 * Holds TIFF raster geometry and converts one channel between full resolution and one byte per
 * subsampling block. Geometry covers size, row bytes, rows per strip and the block grid.
 * SubsampleChroma averages each block into a byte, and ExpandSubsampled copies each block byte
 * back to every pixel of its block. Static factories pick a reader transform from photometric,
 * compression and rows per strip, and build a TiledPixelSource writer.
 */
using System;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal class RasterLayout : MemoryManagedItem
{
  protected readonly int SubsamplingX = 1;
  protected readonly int SubsamplingY = 1;
  protected readonly int ImageWidth;
  protected readonly int ImageHeight;
  protected readonly int BlockCountX;
  protected readonly int BlockCountY;
  protected readonly int StripSize;
  protected readonly int BytesPerRow;
  protected byte[] PixelBuffer;
  private readonly int bitsPerPixel;
  private readonly bool isReversed;

  protected RasterLayout(TiffOptions image, int width, int height, bool isSubSampled = true)
  {
    if (image == null)
      throw new ArgumentNullException("image");

    // isSubSampled defaults to true, so callers with other photometrics must pass false.
    if (isSubSampled && image.Photometric != TiffPhotometrics.Ycbcr &&
        image.Photometric != TiffPhotometrics.Cielab)
      throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(
        "Only YCbCr  or CIELab images can be sub - sampled");


    BytesPerRow = BitUtils.BitsToBytes(width * image.BitsPerPixel);
    bitsPerPixel = image.BitsPerPixel;
    ImageWidth = width;
    ImageHeight = height;
    // Without subsampling a 1×1 grid is used, making every pixel its own block.
    var samples = isSubSampled ? image.YCbCrSubsampling : new ushort[] { 1, 1 };
    SubsamplingX = samples[0];
    SubsamplingY = samples[1];
    isReversed = TiffValidation.IsSupportedTiffOptions(image);

    // Both checks ensure the rounded-up block counts below equal exact quotients: width 640 with
    // factor 2 gives 320 blocks.
    if (ImageWidth % SubsamplingX != 0)
      throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(string.Format(
        "Image width {0} is  not multiple of horizontal subsampling factor {1}", ImageWidth, SubsamplingX));

    if (ImageHeight % SubsamplingY != 0)
      throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(string.Format(
        "Image height {0} is not multiple of vertical subsampling factor {1}", ImageHeight, SubsamplingY));

    StripSize = (int)image.GetRowsPerStrip();
    BlockCountX = (ImageWidth + SubsamplingX - 1) / SubsamplingX;
    BlockCountY = (ImageHeight + SubsamplingY - 1) / SubsamplingY;
  }

  public int GetBitsPerPixel()
  {
    return bitsPerPixel;
  }

  public bool GetIsReversed()
  {
    return isReversed;
  }

  /// <summary>
  /// Samples are read in row-major block order, so at least BlockCountX*BlockCountY bytes are
  /// needed. A 4×2 image with 2×2 factors reads 2 samples, each copied to 4 pixels.
  /// </summary>
  public byte[] ExpandSubsampled(byte[] samples)
  {
    var count = 0;
    var result = new byte[ImageWidth * ImageHeight];
    for (var i = 0; i < BlockCountY; i++)
    {
      for (var j = 0; j < BlockCountX; j++)
      {
        var chunk = samples[count];
        for (var yy = 0; yy < SubsamplingY; yy++)
        for (var xx = 0; xx < SubsamplingX; xx++)
        {
          var x = SubsamplingX * j + xx;
          var y = SubsamplingY * i + yy;
          var position = x + ImageWidth * y;
          result[position] = chunk;
        }

        count++;
      }
    }

    return result;
  }

  public byte[] SubsampleChroma(byte[] ycbcr)
  {
    var count = 0;
    if (ycbcr == null)
      throw new ArgumentNullException("ycbcr");


    var ycbcrCount = ImageWidth * ImageHeight;
    // One byte per pixel is expected, covering the whole image.
    if (ycbcr.Length < ycbcrCount)
      throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(string.Format(
        "Ycbcr data length ({0}) is less than required ({1}) and count to generate", ycbcr.Length, ycbcrCount));


    var result = new byte[BlockCountX * BlockCountY];
    for (var i = 0; i < BlockCountY; i++)
    for (var j = 0; j < BlockCountX; j++)
    {
      // For a 2×2 block of 10, 20, 30 and 40, sum is 100 and divider is 4.
      short sum = 0;
      short divider = 0;
      for (var yy = 0; yy < SubsamplingY; yy++)
      for (var xx = 0; xx < SubsamplingX; xx++)
      {
        var x = SubsamplingX * j + xx;
        var y = SubsamplingY * i + yy;
        var position = x + ImageWidth * y;
        sum += ycbcr[position];
        divider++;
      }
    
      // Integer division truncates, so 10 and 11 average to 10.
      result[count++] = (byte)(sum / divider);
    }

    return result;
  }

  public int GetBlockCount()
  {
    return BlockCountX * BlockCountY;
  }

  public static IByteTransform CreateReader(TiffOptions options)
  {
    return CreateReader(options, (int)options.ImageWidth, (int)options.ImageLength);
  }

  public static IByteTransform CreateReader(TiffOptions options, int width, int height)
  {
    // The first matching test wins. YCbCr or JPEG compression always gets ByteArrayFilter,
    // whatever RowsPerStrip says.
    if (options.Photometric == TiffPhotometrics.Ycbcr || options.Compression == TiffCompressions.Jpeg ||
        options.Compression == TiffCompressions.Ojpeg)
      return new ByteArrayFilter(options);
    if (options.GetRowsPerStrip() > 0)
      return new ChromaSubsampler(options, width, height);
    return new TiffSubsampler(options, width, height);
  }

  public static IChunkedStream CreateWriter(TiffOptions options, BufferPool2 memoryMgr)
  {
    return CreateWriter(options, (int)options.ImageWidth, (int)options.ImageLength, memoryMgr);
  }

  public static IChunkedStream CreateWriter(TiffOptions options, int width, int height, BufferPool2 memoryMgr)
  {
    // The memory manager is set after construction through the initializer.
    return new TiledPixelSource(options, width, height) { MemoryMgr = memoryMgr };
  }
}
