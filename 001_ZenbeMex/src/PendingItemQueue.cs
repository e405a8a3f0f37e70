/// <summary>
/// A first-in, first-out holder of IConverter items backed by a Queue, so Dequeue on an empty queue
/// throws InvalidOperationException.
/// </summary>
internal sealed class PendingItemQueue {
    private readonly System.Collections.Generic.Queue<IConverter> items = new System.Collections.Generic.Queue<IConverter>();
    public PendingItemQueue() {
    }
    internal void Enqueue(IConverter item) {
        items.Enqueue(item);
    }
    internal IConverter Dequeue() {
        return items.Dequeue();
    }
    internal int GetCount() {
        return items.Count;
    }
}
