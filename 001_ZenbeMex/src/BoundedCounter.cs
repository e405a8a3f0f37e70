/// <summary>
/// Holds a count that starts at zero and is checked against a fixed limit.
/// </summary>
internal class BoundedCounter {
    internal readonly int limit;
    internal int count;
    internal BoundedCounter(int limit) {
        this.limit = limit;
    }

    internal bool IsBelowLimit() {
        return this.count < this.limit;
    }
}
