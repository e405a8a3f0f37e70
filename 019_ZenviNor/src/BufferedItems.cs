/// <summary>
/// Holds a fixed-size array of Color2 values, one slot by default, together with an integer flag
/// word whose lowest bit reports a locked state.
/// </summary>
internal sealed class BufferedItems
{
    private readonly Color2[] items;

    private int flags;

    internal BufferedItems(int size)
    {
        items = new Color2[size];
    }

    internal BufferedItems()
    {
        items = new Color2[1];
    }

    public int GetFlags()
    {
        return flags;
    }

    internal void SetFlags(int value)
    {
        flags = value;
    }

    internal bool IsLocked()
    {
        return (GetFlags() & 1) == 1;
    }

    public Color2[] GetItems()
    {
        return items;
    }
}
