/// <summary>
/// Plain data holder for a parent link, an integer start and length, and a root flag. Each is
/// exposed through a getter and setter method pair with no validation or cross-field checks.
/// </summary>
internal sealed class LayoutNode
{
    private LayoutNode parent;
    private int start;
    private int length;
    private bool isRoot;

    public LayoutNode()
    {
    }

    public LayoutNode Parent()
    {
        return this.parent;
    }

    public void Parent(LayoutNode value)
    {
        this.parent = value;
    }

    public int Start()
    {
        return this.start;
    }

    public void Start(int value)
    {
        this.start = value;
    }

    public int Length()
    {
        return this.length;
    }

    public void Length(int value)
    {
        this.length = value;
    }

    public bool IsRoot()
    {
        return this.isRoot;
    }

    public void IsRoot(bool value)
    {
        this.isRoot = value;
    }
}
