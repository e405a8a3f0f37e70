#pragma warning disable 1591

internal sealed class IndexedCounter
{
    private readonly int mIndex;
    private int mCount;
    private object mTag;

    /// <summary>
    /// The second argument becomes the initial count, not an end index.
    /// </summary>
    internal IndexedCounter(int  start, int  end)
    {
        mIndex = start;
        SetCount(end);
    }
   
    public int  GetIndex()
    {
        return mIndex;
    }

    public int  GetCount()
    {
        return mCount;
    }

    internal void SetCount(int  val)
    {
        mCount = val;
    }

    public object GetTag()
    {
        return mTag;
    }

    internal void SetTag(object val)
    {
        mTag = val;
    }
}
