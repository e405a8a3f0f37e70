/// <summary>
/// GetItem and the indexer both fetch the stored value at an index through enou and cast it to T0.
/// </summary>
internal class ElementList<T0> : BaseOptions where T0 : class {
    internal ElementList(int capacity) : base(capacity) {
    }

    public T0 GetItem(int index) {
        return (T0)enou(index);
    }

    internal T0 this[int index] {
        get {
            return (T0)enou(index);
        }
    }
}
