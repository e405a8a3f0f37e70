/// <summary>
/// Holds an optional title and is read-only exactly when that title is null or empty. One Add
/// overload ignores a null visitor and otherwise lets it read this node's children. The other
/// registers the node with the visitor twice, first as a path entity and then as a titled item.
/// </summary>
internal sealed class NamedNode2 : IPathEntity, ITitled4
{
    private string title;

    public bool IsReadOnly()
    {
        return string.IsNullOrEmpty(GetTitle());
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public void Add(IEntityVisitor2 visitor)
    {
        if (visitor != null)
        {
            visitor.ReadChildren(this);
        }
    }

    public void Add(IVisitor5 visitor)
    {
        visitor.Add((IPathEntity)this);
        visitor.Add((ITitled4)this);
    }
}
