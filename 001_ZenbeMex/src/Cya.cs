/*
 * Typed view over Bya: both a(int) and the indexer, whose name is "a", cast the element stored at
 * an index to T.
 */
using System.Runtime.CompilerServices;

internal class Cya<T> : Bya where T : class
{
    internal Cya(int capacity) : base(capacity)
    {
    }

    public T a(int index)
    {
        return (T)((object)this.u(index));
    }

    [IndexerName("a")]
    internal T this[int index]
    {
        [ugb("T")]
        get
        {
            return (T)((object)this.u(index));
        }
    }
}
