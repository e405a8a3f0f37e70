/// <summary>
/// Extends IRegionFiller with clipping of a segment between two points against a rectangle.
/// </summary>
interface IClipper : IRegionFiller
{
    void ClipSegment(ZenviNor.Rectangle bounds, long[] values, ZenviNor.Point start, ZenviNor.Point end);
}
