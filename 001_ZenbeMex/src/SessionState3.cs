/// <summary>
/// Node that stores an owner FlagSet04, an integer depth and an ItemMap of strings, each read and
/// written through method pairs; Accept hands the node itself to the visitor, and Kind reports
/// ItemKind2.SessionState.
/// </summary>
internal sealed class SessionState3 : BaseNode
{
    private FlagSet04 owner;

    private int depth;

    private readonly ItemMap<string> nameList = new ItemMap<string>();

    public SessionState3()
    {
    }

    internal override void Accept(IElementVisitor visitor)
    {
        visitor.Visit(this);
    }

    internal override ItemKind2 Kind()
    {
        return ItemKind2.SessionState;
    }

    internal FlagSet04 Owner()
    {
        return owner;
    }

    internal void Owner(FlagSet04 value)
    {
        owner = value;
    }

    internal int Depth()
    {
        return depth;
    }

    internal void Depth(int i)
    {
        depth = i;
    }

    internal ItemMap<string> GetNameList()
    {
        return nameList;
    }
}
