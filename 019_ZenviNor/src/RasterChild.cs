/// <summary>
/// Region renderer that handles bounds and reports its own rectangle bounds.
/// </summary>
internal interface RasterChild : IBoundsHandler, IRegionRenderer
{
    ZenviNor.Rectangle GetBounds();
}
