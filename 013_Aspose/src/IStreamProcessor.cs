/// <summary>
/// Async source that applies a block region through a given index writer.
/// </summary>
internal interface IStreamProcessor : IAsyncSource
{
    void Apply(BlockRegion region, IIndexWriter writer);
}
