internal sealed class IndexedNode2 : Element5
{
    /// <summary>
    /// Human-readable identifier.
    /// </summary>
    int ID;

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    public int GetIndex() { return ID; }

    /// <summary>
    /// Sets the identifier.
    /// </summary>
    public void SetIndex(int value) { ID = value; }
}
