/// <summary>
/// Fans one MapRegion call out to every mapper in the array, in array order.
/// </summary>
internal sealed class CompositeProcessor : IRegionMapper
{
    private readonly IRegionMapper[] mappers;

    public CompositeProcessor(IRegionMapper[] mappers)
    {
        this.mappers = mappers;
    }

    public void MapRegion(ImageRegion region, int[] values, Extent source, Extent target)
    {
        IRegionMapper[] array = this.mappers;
        checked
        {
            // Every mapper receives the same values array, so any change one mapper makes is
            // visible to the mappers after it.
            for (int i = 0; i < array.Length; i++)
            {
                array[i].MapRegion(region, values, source, target);
            }
        }
    }
}
