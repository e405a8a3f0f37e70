/*
 * Scanline raster that holds a double array and derives bytes per sample from bits per channel.
 */
namespace Aspose.PSD
{
  internal class DoubleBufferRaster : ScanlineBase
  {
    private double[] values;
    protected readonly int bytesPerSample;

    public DoubleBufferRaster(int bitsPerChannel, int width, int height, Aspose.PSD.Rectangle rectangle)
      : base(bitsPerChannel, width, height, rectangle)
    {
      // Integer division: 32 bits gives 4 and 64 gives 8, while any depth under 8 gives 0.
      this.bytesPerSample = bitsPerChannel / 8;
    }
  }
}
