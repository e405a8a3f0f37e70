/// <summary>
/// A ShapeRecord5 that carries one unsigned 16-bit index with plain get and set.
/// </summary>
internal sealed class IndexedElement : ShapeRecord5
{
    private ushort index;

    public ushort GetIndex()
    {
        return this.index;
    }

    public void SetIndex(ushort value)
    {
        this.index = value;
    }
}
