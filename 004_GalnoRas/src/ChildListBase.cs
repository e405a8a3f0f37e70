/// <summary>
/// Keeps a node's children in one array that callers replace whole through SetChildren; the
/// indexer, GetFirstChild and GetLastChild read that array with no checks, so an empty array throws
/// IndexOutOfRangeException and an unset one NullReferenceException.
/// </summary>
internal abstract class ChildListBase : HierarchyNode2
{
    private HierarchyNode2[] children;

    public HierarchyNode2[] GetChildren()
    {
        return children;
    }

    public void SetChildren(HierarchyNode2[] value)
    {
        children = value;
    }

    public HierarchyNode2 this[int index]
    {
        get
        {
            return GetChildren()[index];
        }
    }

    public HierarchyNode2 GetFirstChild()
    {
        return GetChildren()[0];
    }

    public HierarchyNode2 GetLastChild()
    {
        HierarchyNode2[] items = GetChildren();
        return items[GetChildren().Length - 1];
    }
}
