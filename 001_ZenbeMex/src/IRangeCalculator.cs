/// <summary>
/// Gives a start and end for each index, plus variants that take start, count, a RangeInfo and a
/// pixel format and return a pixel format.
/// </summary>
internal interface IRangeCalculator : IIndexedExtended, IIndexed
{
    int GetStart(int index);

    int GetEnd(int index);

    PixelFormatBase GetStartWithBounds(int index, int start, int count, RangeInfo range, PixelFormatBase format);

    PixelFormatBase GetEndWithBounds(int index, int start, int count, RangeInfo range, PixelFormatBase format);
}
