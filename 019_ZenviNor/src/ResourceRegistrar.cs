/// <summary>
/// Pairs an item with a mesh, an index collector and shared encoder state. Register looks up the
/// vertex's mesh index and adds it to the collector, appends the vertex to the state's table,
/// stores the current count in the given bucket slot, then increments that count.
/// </summary>
internal sealed class ResourceRegistrar<T0> where T0 : ValueSource2
{
    private T0 item;

    private EncoderState state;

    private TriangleMesh mesh;

    private IndexResultCollector collector;

    public ResourceRegistrar(T0 item, TriangleMesh mesh, IndexResultCollector collector, EncoderState state)
    {
        this.state = state;
        this.mesh = mesh;
        this.item = item;
        this.collector = collector;
    }

    public T0 GetItem()
    {
        return item;
    }

    public void ResetIndex(int index)
    {
    }

    public void Register(int slot, int vertex)
    {
        int index = mesh.GetIndex(vertex);
        collector.AddIndex(index);
        state.Table.Add(vertex);
        state.Buckets[slot] = state.Count;
        state.Count++;
    }
}
