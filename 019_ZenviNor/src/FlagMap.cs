/// <summary>
/// Keeps two flag arrays for a source: marked, sized by GetCount(), and pending, sized by
/// GetCapacity(). Flags only go from false to true, except that AllocatePending replaces pending
/// with a cleared array.
/// </summary>
internal sealed class FlagMap<TSource> where TSource : ValueSource2
{
    private TSource source;

    private bool[] marked;

    private bool[] pending;

    public FlagMap(TSource source)
    {
        this.source = source;
        marked = new bool[source.GetCount()];
        InitializeFlags();
    }

    public bool IsMarked(int index)
    {
        // Negative indexes count as marked; other indexes outside the array throw.
        if (index < 0)
        {
            return true;
        }
        return marked[index];
    }

    public void Mark(int index)
    {
        marked[index] = true;
    }

    public bool IsPending(int index)
    {
        return pending[index];
    }

    public void MarkPending(int index)
    {
        pending[index] = true;
    }

    protected void InitializeFlags()
    {
        AllocatePending(source.GetCapacity());
    }

    protected void AllocatePending(int size)
    {
        pending = new bool[size];
    }

    public TSource GetSource()
    {
        return source;
    }
}
