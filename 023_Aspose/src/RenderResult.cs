/// <summary>
/// Provider that calls AppInitializer.d and then always reports a count of zero and null for every
/// index.
/// </summary>
internal sealed class RenderResult : Provider
{
    public RenderResult()
    {
    }

    public int GetCount()
    {
        AppInitializer.d();
        return 0;
    }

    public StreamList2 this[int index]
    {
        get
        {
            AppInitializer.d();
            return (StreamList2)null;
        }
    }
}
