/// <summary>
/// Holds an index, a label and an alias, with plain accessors that do no checks, so nulls and any
/// int are kept as given.
/// </summary>
internal sealed class ColorEntry
{
    private int mIndex;
    private string mLabel;
    private string mAlias;

    /// <summary>
    /// Makes a shallow copy.
    /// </summary>
    internal ColorEntry Clone()
    {
        // MemberwiseClone copies the int and the two string references into a new instance.
        return (ColorEntry) this.MemberwiseClone();
    }

    internal int GetIndex()
    {
        return mIndex;
    }

    internal void SetIndex(int level)
    {
        mIndex = level;
    }

    internal string GetLabel()
    {
        return mLabel;
    }

    internal void SetLabel(string name)
    {
        mLabel = name;
    }

    internal string GetAlias()
    {
        return mAlias;
    }

    internal void SetAlias(string value)
    {
        mAlias = value;
    }
}
