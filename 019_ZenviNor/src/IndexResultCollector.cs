/// <summary>
/// AddIndex pushes values into a shared IntStack. TryGetIndices calls bwwf on that stack, runs the
/// subclass's BuildIndices, reads the array back with bwwo, and returns the flag from BuildIndices.
/// </summary>
internal abstract class IndexResultCollector
{
    protected IntStack indexBuffer = new IntStack();

    protected IndexResultCollector()
    {
    }

    public bool TryGetIndices(out int[] indices)
    {
        indexBuffer.bwwf();
        bool result = BuildIndices();
        indices = indexBuffer.bwwo();
        return result;
    }

    public void AddIndex(int index)
    {
        indexBuffer.bwwd(index);
    }

    protected abstract bool BuildIndices();

    public virtual bool IsSupported(DataAccessor accessor)
    {
        return NumericHelpers.AlwaysFalse();
    }
}
