/// <summary>
/// Opens a part stream by its URI path: the leading character is dropped, each slash-separated
/// segment except the last selects a nested storage through exnc, and exnb reads the final name.
/// </summary>
internal sealed class PartStreamReader : IMemoryExporter
{
    private readonly BinaryContainer container;
    internal PartStreamReader(BinaryContainer container)
    {
        this.container = container;
    }
    public System.IO.MemoryStream Export(PartUri uri)
    {
        string path = uri.cxjm().Substring(1);
        CompoundStorage storage = container.bicv();
        int slash = path.IndexOf('/');
        while (slash > 0)
        {
            storage = storage.exnc(path.Substring(0, slash));
            path = path.Substring(slash + 1);
            slash = path.IndexOf('/');
        }
        return storage.exnb(path);
    }
}
