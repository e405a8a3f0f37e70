/// <summary>
/// Hands out consecutive ids from 0, under a lock so concurrent callers never share one.
/// </summary>
internal sealed class SequenceCounter2
{
    private long nextId;
    private readonly object syncRoot = new object();

    public SequenceCounter2()
    {
    }
    public long NextId()
    {
        lock (syncRoot)
        {
            return nextId++;
        }
    }
}
