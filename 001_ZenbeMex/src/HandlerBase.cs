/// <summary>
/// Abstract handler that keeps a ChildNode and a MatchContext from construction and exposes both;
/// subclasses implement both Handle overloads, one of which takes a node and returns a bool.
/// </summary>
internal abstract class HandlerBase
{
    private readonly ChildNode primary;
    private readonly MatchContext secondary;

    internal abstract bool Handle(INode2 node);
    internal abstract void Handle();

    protected HandlerBase(ChildNode primary, MatchContext secondary)
    {
        this.primary = primary;
        this.secondary = secondary;
    }

    internal ChildNode GetPrimary()
    {
        return primary;
    }

    internal MatchContext GetSecondary()
    {
        return secondary;
    }
}
