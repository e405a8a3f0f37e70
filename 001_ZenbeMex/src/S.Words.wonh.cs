/// <summary>
/// Graphics context that extends indexed contracts with two methods; each takes x, y, a count and a
/// RangeInfo and returns a PixelFormatBase.
/// </summary>
internal interface IGraphicsContext : IIndexedExtended, IIndexed
{
  PixelFormatBase DecodeBits(int x, int y, int count, RangeInfo range, PixelFormatBase format);

  PixelFormatBase ApplyBitMask(int x, int y, int count, RangeInfo range, PixelFormatBase format);
}
