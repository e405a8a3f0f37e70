/// <summary>
/// Exposes one IRowWriter under both IRowWriter and IIndexWriter, passing every WriteIndices and
/// WriteRow call unchanged to the wrapped instance and holding no other state.
/// </summary>
internal sealed class ForwardingSink : IRowWriter, IIndexWriter
{
    private readonly IRowWriter inner;

    public ForwardingSink(IRowWriter inner)
    {
        this.inner = inner;
    }

    public void WriteIndices(BlockRegion region, int[] values, ColorBuffer source, ColorBuffer destination)
    {
        this.inner.WriteIndices(region, values, source, destination);
    }

    public void WriteRow(BlockRegion region, long[] values, ColorBuffer source, ColorBuffer destination)
    {
        this.inner.WriteRow(region, values, source, destination);
    }
}
