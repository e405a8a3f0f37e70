/// <summary>
/// An Element5 that pairs a Target with an integer index, settable with no checks; target starts
/// null and index zero.
/// </summary>
internal sealed class NodeReference : Element5
{
    public Target GetTarget()
    {
        return target;
    }

    public void SetTarget(Target value)
    {
        target = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    private Target target;
    private int index;
}
