/// <summary>
/// Record carrying a parent flag and a short index, set and read without checks.
/// </summary>
internal sealed class NodeLink2 : ShapeRecord5
{
    private RecordFlag3 parent;
    private short index;

    internal RecordFlag3 GetParent()
    {
        return parent;
    }

    internal void SetParent(RecordFlag3 value)
    {
        parent = value;
    }

    internal short GetIndex()
    {
        return index;
    }

    internal void SetIndex(short value)
    {
        index = value;
    }
}
