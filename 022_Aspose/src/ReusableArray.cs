/// <summary>
/// Hands out one buffer over and over. The first Acquire takes an array from the source's backing
/// store; later calls zero that same array and return it, so earlier contents are lost.
/// </summary>
internal sealed class ReusableArray<T>
{
    public readonly ChunkedBuffer<T> source;
    private T[] buffer;
    public ReusableArray(ChunkedBuffer<T> source) {
        this.source = source;
    }
    public T[] Acquire() {
        if (this.buffer == null) {
            this.buffer = this.source.backingStore.zsm();
        }
        else {
            System.Array.Clear(this.buffer, 0, this.buffer.Length);
        }
        return this.buffer;
    }
}
