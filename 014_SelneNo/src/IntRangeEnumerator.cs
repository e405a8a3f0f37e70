/// <summary>
/// Yields count consecutive integers from start. The object is both the sequence and its only
/// enumerator, so GetEnumerator returns this, and concurrent enumerations share one position.
/// </summary>
internal sealed class IntRangeEnumerator : System.Collections.Generic.IEnumerable<int>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<int>, System.IDisposable, System.Collections.IEnumerator {
    private readonly int start;
    private readonly int count;
    private int current;
    public IntRangeEnumerator(int start, int count) {
        this.start = start;
        this.count = count;
        Reset();
    }
    public int Current {
        get {
            return current;
        }
    }
    object System.Collections.IEnumerator.Current {
        get {
            return current;
        }
    }
    public bool MoveNext() {
        // current starts at start - 1, so start 3 with count 2 yields 3 and 4, and a count of 0 or
        // less yields nothing.
        if (current >= start + count - 1) {
            return false;
        }
        current++;
        return true;
    }
    public void Reset() {
        // GetEnumerator does not call this, so after one full pass a second foreach yields nothing
        // until Reset is called.
        current = start - 1;
    }
    public System.Collections.Generic.IEnumerator<int> GetEnumerator() {
        return this;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    public void Dispose() {
    }
}
