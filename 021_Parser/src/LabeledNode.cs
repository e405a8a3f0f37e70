/// <summary>
/// Holds a BufferInfo owner that callers can read and replace, together with a label fixed at
/// construction.
/// </summary>
internal sealed class LabeledNode
{
    private BufferInfo owner;
    private string label;
    
    internal LabeledNode(BufferInfo owner, string label)
    {
        this.owner=owner;
        this.label=label;
    }
    
    internal BufferInfo GetOwner()
    {
        return owner;
    }
    internal void SetOwner(BufferInfo value)
    {
        owner=value;
    }
}
