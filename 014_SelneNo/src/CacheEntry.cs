/// <summary>
/// Holds one cache block's data array, an evicted flag, a size and a weight, each read and written
/// through plain get/set pairs with no checks or side effects.
/// </summary>
internal sealed class CacheEntry<T0> {
    private T0[] data;
    private bool isEvicted;
    private long size;
    private long weight;

    public T0[] GetData() { return data; }

    public void SetData(T0[] value) {
        data = value;
    }

    public bool GetIsEvicted() { return isEvicted; }

    public void SetIsEvicted(bool value) {
        isEvicted = value;
    }

    public long GetSize() { return size; }

    public void SetSize(long value) {
        size = value;
    }

    public long GetWeight() { return weight; }

    public void SetWeight(long value) {
        weight = value;
    }
}
