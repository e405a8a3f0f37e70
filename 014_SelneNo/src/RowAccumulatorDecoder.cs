/*
 * Decodes four-byte pixels whose bytes are differences from the previous pixel in the row, keeping
 * running per-channel sums that carry across calls within a row. BeginRow resets the sums,
 * WritePixels turns them into packed integers, and CopyPixels advances them without output so
 * later pixels in the row still decode correctly.
 */
using System;
using System.IO;
using SelneNo;

internal sealed class RowAccumulatorDecoder : PackedScanlineDecoder {
    /// <summary>
    /// Running byte sums for the four channels, kept between calls so a row split over several
    /// calls continues from its last pixel.
    /// </summary>
    private byte channel0;
    private byte channel1;
    private byte channel2;
    private byte channel3;
    private MemoryStream stream;
    public RowAccumulatorDecoder(MemoryStream stream, Int32 width, Int32 height, Int32 bitsPerPixel, Rectangle area)
        : base(stream, width, height, bitsPerPixel, area)
              {
                  this.stream = stream;
              }
    protected override void WritePixels(Object pixels, ref Int32 pixelIndex, Byte[] data, Int32 dataIndex, Int32 line, Int32 count)
              {
                  var target = (Int32[]) pixels;
                  Int32 sum0 = this.channel0;
                  Int32 sum1 = this.channel1;
                  Int32 sum2 = this.channel2;
                  Int32 sum3 = this.channel3;
                  // When a stream was given at construction, the four sums are packed as they are,
                  // with the first channel in the top byte; otherwise they are treated as C, M, Y
                  // and K and converted to opaque RGB.
                  if (this.stream != null)
                  {
                      for (Int32 index = 0; index < count; ++index)
                      {
                          // Casting to Byte wraps modulo 256: a sum of 10 plus 5 gives 15, and
                          // adding 250 to that gives 9.
                          sum0 = (Byte) (data[dataIndex] + sum0);
                          sum1 = (Byte) (data[dataIndex + 1] + sum1);
                          sum2 = (Byte) (data[dataIndex + 2] + sum2);
                          sum3 = (Byte) (data[dataIndex + 3] + sum3);
                          target[pixelIndex++] = sum0 << 24 | sum1 << 16 | sum2 << 8 | sum3;
                          dataIndex += pixelStride;
                      }
                  }
                  else
                  {
                      for (Int32 index = 0; index < count; ++index)
                      {
                          sum0 = (Byte) (data[dataIndex] + sum0);
                          sum1 = (Byte) (data[dataIndex + 1] + sum1);
                          sum2 = (Byte) (data[dataIndex + 2] + sum2);
                          sum3 = (Byte) (data[dataIndex + 3] + sum3);
                          // Each color is (255 − channel) scaled by (255 − K) / 255: C = 0 and K =
                          // 0 give red 255, C = 128 and K = 0 give 127, and K = 255 gives 0 for
                          // every color.
                          Int32 red = (255 - sum0) * (255 - sum3) / 255;
                          Int32 green = (255 - sum1) * (255 - sum3) / 255;
                          Int32 blue = (255 - sum2) * (255 - sum3) / 255;
                          // -16777216 sets the top byte to 255, putting full alpha above the RGB
                          // bytes.
                          target[pixelIndex++] = -16777216 | red << 16 | green << 8 | blue;
                          dataIndex += pixelStride;
                      }
                  }
                  this.channel0 = (Byte) sum0;
                  this.channel1 = (Byte) sum1;
                  this.channel2 = (Byte) sum2;
                  this.channel3 = (Byte) sum3;
              }
    protected override void BeginRow()
              {
                  this.channel0 = 0;
                  this.channel1 = 0;
                  this.channel2 = 0;
                  this.channel3 = 0;
              }
    protected override void CopyPixels(Byte[] data, Int32 dataIndex, Int32 line, Int32 count)
              {
                  Int32 sum0 = this.channel0;
                  Int32 sum1 = this.channel1;
                  Int32 sum2 = this.channel2;
                  Int32 sum3 = this.channel3;
                  for (Int32 index = 0; index < count; ++index)
                  {
                      sum0 = (Byte) (data[dataIndex] + sum0);
                      sum1 = (Byte) (data[dataIndex + 1] + sum1);
                      sum2 = (Byte) (data[dataIndex + 2] + sum2);
                      sum3 = (Byte) (data[dataIndex + 3] + sum3);
                      dataIndex += pixelStride;
                  }
                  this.channel0 = (Byte) sum0;
                  this.channel1 = (Byte) sum1;
                  this.channel2 = (Byte) sum2;
                  this.channel3 = (Byte) sum3;
              }
}
