/// <summary>
/// Pairs a name, a RasterMetrics value and a byte array, all set once by the constructor into
/// readonly fields and returned by plain getters.
/// </summary>
internal sealed class ResourceEntry3
{
    internal string GetName()
    {
        return this.name;
    }

    internal RasterMetrics GetLocator()
    {
        return this.locator;
    }

    internal byte[] GetData()
    {
        return this.data;
    }

    internal ResourceEntry3(string file, RasterMetrics ext, byte[] bytes)
    {
        this.name = file;
        this.locator = ext;
        this.data = bytes;
    }

    private readonly string name;

    private readonly RasterMetrics locator;

    private readonly byte[] data;
}
