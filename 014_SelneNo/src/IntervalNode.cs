/// <summary>
/// Tree node over an integer range, with a status code and a mark; children are kept in insertion
/// order.
/// </summary>
internal sealed class IntervalNode {
    private readonly System.Collections.Generic.List<IntervalNode> children;

    private int start;

    private int end;

    private int status;

    private int mark;

    /// <summary>
    /// Sets status to -3 and leaves start and end at zero, with no child list, unlike the range
    /// constructor.
    /// </summary>
    public IntervalNode()
    {
        SetStatus(-3);
    }

    /// <summary>
    /// Range nodes start with status -1 and an empty child list of capacity 8, which still grows
    /// past 8.
    /// </summary>
    public IntervalNode(int start, int end)
    {
        SetStart(start);
        SetEnd(end);
        SetStatus(-1);
        children = new System.Collections.Generic.List<IntervalNode>(8);
    }

    public int GetStart()
    {
        return start;
    }

    private void SetStart(int value)
    {
        start = value;
    }

    public int GetEnd()
    {
        return end;
    }

    private void SetEnd(int value)
    {
        end = value;
    }

    public int GetStatus()
    {
        return status;
    }

    public void SetStatus(int value)
    {
        status = value;
    }

    public int GetMark()
    {
        return mark;
    }

    public void SetMark(int value)
    {
        mark = value;
    }

    public System.Collections.Generic.IEnumerable<IntervalNode> GetChildren()
    {
        return children;
    }

    public void AddChild(IntervalNode child)
    {
        children.Add(child);
    }
}
