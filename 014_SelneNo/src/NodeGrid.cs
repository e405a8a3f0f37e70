/// <summary>
/// Holds a public int grid and a root EntryHeader that starts as a new instance.
/// </summary>
internal sealed class NodeGrid {
    public int[,] Cells;

    private EntryHeader root = new EntryHeader();

    public NodeGrid()
    {
    }

    public EntryHeader GetRoot()
    {
        return root;
    }

    public void SetRoot(EntryHeader value)
    {
        root = value;
    }
}
