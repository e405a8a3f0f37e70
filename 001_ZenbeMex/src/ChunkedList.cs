internal sealed partial class ChunkedList<T>
{
    private readonly ArrayBuffer<T> firstChunk;

    private ArrayView<T> view;

    private ArrayBuffer<T> currentChunk;

    private int position;

    public ChunkedList()
    {
        T[] items = new T[32];
        firstChunk = new ArrayBuffer<T>(items);
        currentChunk = firstChunk;
        view = new ArrayView<T>(items);
    }

    public int Count()
    {
        // The count is the view's length less the free slots left in the current chunk: with only
        // the 32-slot first chunk and five items added, position is 5, 27 slots remain, and 32 -
        // 27 gives 5.
        return (int)view.GetLength() - GetRemaining();
    }

    private int GetRemaining()
    {
        return currentChunk.GetArray().Length - position;
    }

    public T this[int index]
    {
        get
        {
            return view.SliceFrom(index).GetFirst().GetItems()[0];
        }
    }

    public ReadOnlyList<T> ToList()
    {
        return new ReadOnlyList<T>(view.Slice(0L, view.GetLength() - GetRemaining()).ToArray());
    }

    public void Add(T item)
    {
        EnsureCapacity();
        currentChunk.GetArray()[position++] = item;
    }

    public void Reset()
    {
        currentChunk = firstChunk;
        position = 0;
        // Rewinds to the first chunk at position 0 and rebuilds the view over its storage; earlier
        // items are not cleared, only overwritten by later adds.
        view = new ArrayView<T>(firstChunk.GetStorage());
    }
}
