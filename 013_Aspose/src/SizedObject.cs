/// <summary>
/// Abstract table entry that keeps the count given at construction and reports it as its table
/// length, while each subclass supplies its own Describe text.
/// </summary>
internal abstract class SizedObject : BinaryTableEntry
{
    protected int size;

    internal abstract string Describe();

    /// <summary>
    /// The hDC goes only to the base constructor, and glyphCount is stored unchanged as the length.
    /// </summary>
    internal SizedObject(long hDC, int glyphCount) : base(hDC)
    {
        this.size = glyphCount;
    }

    public int GetTableLength()
    {
        return size;
    }
}
