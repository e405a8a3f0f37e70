using System.Collections.Generic;

/// <summary>
/// A value found by a highlighting pattern: the term (style key) that matched, its start and
/// length in the text, and the values nested inside it.
/// </summary>
internal sealed class EntryValue
{
    private readonly string key;
    private int start;
    private readonly int length;
    private readonly List<EntryValue> children = new List<EntryValue>();
    private EntryValue parent;

    public EntryValue(string key, int start, int length)
    {
        this.key = key;
        this.start = start;
        this.length = length;
    }

    public string GetKey()
    {
        return key;
    }

    public int GetStart()
    {
        return start;
    }

    public void SetStart(int value)
    {
        start = value;
    }

    public int GetLength()
    {
        return length;
    }

    public IList<EntryValue> GetChildren()
    {
        return children;
    }

    public EntryValue GetParent()
    {
        return parent;
    }

    public void AddChild(EntryValue child)
    {
        child.parent = this;
        children.Add(child);
    }
}
