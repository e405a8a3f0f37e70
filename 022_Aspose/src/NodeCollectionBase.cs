/// <summary>
/// A layout element that keeps its children in an ordered list and is also its own non-generic
/// enumerator. GetEnumerator resets one shared position and returns the collection itself. As a
/// result, two loops over the same instance at once share a single cursor. Children() flattens, in
/// list order, the nodes each child reports.
/// </summary>
internal abstract class NodeCollectionBase : LayoutElement, System.Collections.IEnumerable, System.Collections.IEnumerator
{
    private readonly System.Collections.Generic.List<LayoutElement> items = new System.Collections.Generic.List<LayoutElement>();
    private int position = -1;

    protected NodeCollectionBase()
    {
    }

    public virtual int GetChildCount()
    {
        return this.items.Count;
    }

    public virtual LayoutElement GetAt(int index)
    {
        return this.items[index];
    }

    public virtual LayoutElement Add(LayoutElement child)
    {
        this.items.Add(child);
        return child;
    }

    public virtual void RemoveChild(LayoutElement child)
    {
        this.items.Remove(child);
    }

    public virtual LayoutElement InsertAt(int index, LayoutElement child)
    {
        this.items.Insert(index, child);
        return child;
    }

    public virtual void RemoveChildAt(int index)
    {
        this.items.RemoveAt(index);
    }

    public virtual void Clear()
    {
        this.items.Clear();
    }

    public System.Collections.IEnumerator GetEnumerator()
    {
        this.Reset();
        return this;
    }

    public bool MoveNext()
    {
        // After the last element the position returns to -1, so the next MoveNext starts from the
        // front. Example: with 2 items the position goes 0, then 1, then 2 fails and resets.
        this.position++;
        if (this.position >= this.items.Count)
        {
            this.Reset();
            return false;
        }
        return true;
    }

    public void Reset()
    {
        this.position = -1;
    }

    public object Current
    {
        get
        {
            // Valid only after MoveNext returned true. At position -1 the List indexer throws
            // ArgumentOutOfRangeException.
            return this.items[this.position];
        }
    }

    public override Aspose.Rendering.GarmenixNode[] Children()
    {
        System.Collections.Generic.List<Aspose.Rendering.GarmenixNode> nodes = new System.Collections.Generic.List<Aspose.Rendering.GarmenixNode>();
        // This foreach goes through GetEnumerator and resets the shared position, so an outer loop
        // over the same collection would lose its place.
        foreach (LayoutElement element in this)
        {
            Aspose.Rendering.GarmenixNode[] children = element.Children();
            nodes.AddRange(children);
        }
        return nodes.ToArray();
    }
}
