/// <summary>
/// Creates a BaseLayer state and maps one RasterRegion to another.
/// </summary>
internal interface ITransformer
{
    BaseLayer CreateState();

    RasterRegion Transform(RasterRegion region);
}
