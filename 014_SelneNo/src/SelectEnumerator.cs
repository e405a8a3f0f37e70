/*
 * Lazily projects a source sequence through a selector. The struct is both sequence and
 * enumerator, and Current reruns the selector on every read.
 */
using System.Collections;
using System.Collections.Generic;

internal struct SelectEnumerator<T0, T1> : IEnumerable<T1>, IEnumerator<T1> {
    private readonly Selector<T0, T1> selector;
    private readonly IEnumerator<T0> source;
    public SelectEnumerator(IEnumerable<T0> items, Selector<T0, T1> selector) {
        this.selector = selector; this.source = items.GetEnumerator();
    }
    public T1 Current { get { return selector.Invoke(source.Current); } }
    object IEnumerator.Current { get { return Current; } }
    public bool MoveNext() { return source.MoveNext(); }
    public void Reset() { source.Reset(); }
    /// <summary>
    /// Returns this struct boxed. Every copy holds the same source enumerator, so a second
    /// enumeration continues from where the first stopped.
    /// </summary>
    public IEnumerator<T1> GetEnumerator() { return this; }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    public void Dispose() { source.Dispose(); }
}
