/// <summary>
/// Processes a block region passed to it and returns nothing.
/// </summary>
internal interface IProcessor2
{
    void Process(BlockRegion region);
}
