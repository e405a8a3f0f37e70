/// <summary>
/// Stores an object and a ValueKind2 given at construction; GetValue returns the object and
/// BuildResult returns the ValueKind2.
/// </summary>
internal class TypedValueBase : NodeBase
{
    private readonly object node;
    private readonly ValueKind2 parent;

    public TypedValueBase(object node, ValueKind2 parent)
    {
        this.node = node;
        this.parent = parent;
    }

    public object GetValue()
    {
        return this.node;
    }

    public override ValueKind2 BuildResult
    {
        get
        {
            return this.parent;
        }
    }
}
