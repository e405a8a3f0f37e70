/// <summary>
/// Both methods only call AppInitializer.Initialize; Write writes nothing and Read always returns
/// null.
/// </summary>
internal sealed class StreamWriter
{
    public void Write(System.IO.Stream stream, StreamList2 records)
    {
        AppInitializer.Initialize();
    }

    public StreamList2 Read(System.IO.Stream stream)
    {
        AppInitializer.Initialize();
        return null;
    }
}
