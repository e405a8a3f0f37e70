/// <summary>
/// Abstract tree node that keeps a parent link and a depth, both set by callers through plain
/// setters and never checked against each other. Subclasses produce their value through
/// BuildResult.
/// </summary>
internal abstract class NodeBase
{
    #region Fields

    private NodeBase _parent;

    private int _depth;

    #endregion

    #region Constructors

    protected NodeBase()
    {
    }

    #endregion

    #region Methods

    public abstract ValueKind2 BuildResult();

    public NodeBase GetParent()
    {
        return this._parent;
    }

    public void SetParent(NodeBase parent)
    {
        this._parent = parent;
    }

    public int GetDepth()
    {
        return this._depth;
    }

    public void SetDepth(int depth)
    {
        this._depth = depth;
    }

    #endregion
}
