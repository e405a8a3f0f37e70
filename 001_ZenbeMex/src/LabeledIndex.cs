/// <summary>
/// Holds a label, an offset and a size; ArgumentGuard rejects a null label, and only the offset can
/// change after construction.
/// </summary>
internal sealed class LabeledIndex
{
    internal LabeledIndex(string label, int offset, int size)
    {
        ArgumentGuard.NotNull(label, StringTable.Get(1247144043));
        mLabel = label;
        mOffset = offset;
        mSize = size;
    }

    internal string GetLabel()
    {
        return mLabel;
    }

    internal int GetOffset()
    {
        return mOffset;
    }

    internal void SetOffset(int offset)
    {
        mOffset = offset;
    }

    internal int GetSize()
    {
        return mSize;
    }

    private readonly string mLabel;
    private int mOffset;
    private readonly int mSize;
}
