/*
 * A raster source backed by a byte array. Writing pixels repacks them through a new
 * PixelDataConverter, and reading palette indexes uses a new PixelBufferReader. Each call builds
 * these from the default alpha, the bounds and GetPixelData, which subclasses can override to
 * supply other data.
 */
using SelneNo;

internal class RenderTile:RasterSource
{
  private byte[] pixelData;

  public virtual byte[] GetPixelData()
  {
    return pixelData;
  }

  public virtual void SetPixelData(byte[] data)
  {
    pixelData = data;
  }

  public override void WritePixels(Rectangle destRect, byte[] data, Rectangle sourceRect, RawDataSettings settings, object state,
    ColorTransformContext context)
  {
    PixelDataConverter pixelDataConverter = new PixelDataConverter(GetDefaultAlpha(), GetPixelData(), GetBounds(), settings, state, context);
    pixelDataConverter.RepackPixels(destRect, data, sourceRect);
  }

  public override int[] ReadIndexes(Rectangle rectangle, IColorPalette palette)
  {
    PixelBufferReader pixelBufferReader = new PixelBufferReader(GetDefaultAlpha(), GetPixelData(), GetBounds(), palette);
    return pixelBufferReader.ReadRow(rectangle);
  }
}
