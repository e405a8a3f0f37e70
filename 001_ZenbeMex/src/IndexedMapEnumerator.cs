/// <summary>
/// Walks an IndexedMap by position, pairing the key and value stored at each index into a
/// KeyValuePair. The index starts one before the first entry, and each MoveNext advances it and
/// checks it against the map's count. Current returns the last pair built.
/// </summary>
internal sealed class IndexedMapEnumerator<T0> : System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, T0>>, System.IDisposable, System.Collections.IEnumerator
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IndexedMap<T0> map;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int index;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.KeyValuePair<string, T0> current;

    public IndexedMapEnumerator(IndexedMap<T0> d)
    {
        this.map = d;
        // Starting at -1 lets the first MoveNext land on index 0.
        this.index = -1;
    }

    public bool MoveNext()
    {
        this.index++;
        // The count is read again on every call, so the bound follows the map's size at that
        // moment.
        if (this.index < this.map.GetCount())
        {
            this.current = new System.Collections.Generic.KeyValuePair<string, T0>(this.map.GetKey(this.index), this.map.GetValue(this.index));
            return true;
        }
        return false;
    }

    public void Reset()
    {
        this.index = -1;
    }

    void System.IDisposable.Dispose()
    {
    }

    public System.Collections.Generic.KeyValuePair<string, T0> Current
    {
        get
        {
            // After MoveNext returns false, or after Reset, this still returns the last pair
            // built.
            return this.current;
        }
    }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            return this.Current;
        }
    }
}
