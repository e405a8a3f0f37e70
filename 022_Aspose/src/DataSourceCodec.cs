/// <summary>
/// Adds no members to its compression options base, and its constructor does nothing.
/// </summary>
internal sealed class DataSourceCodec : CompressionOptions
{
    public DataSourceCodec()
    {
    }
}
