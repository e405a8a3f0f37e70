/// <summary>
/// Combines a resource descriptor with a string matcher into one command node. Verify succeeds only
/// when the descriptor accepts the document and name and then the matcher matches them; a failing
/// descriptor stops the check before the matcher runs. The location joins the descriptor's location
/// with the matcher's pattern, and the flags add the matcher's length to the descriptor's flags.
/// </summary>
internal sealed class CombinedSource : CommandNodeBase
{
    private readonly IResourceDescriptor first;
    private readonly IStringMatcher second;

    public CombinedSource(IResourceDescriptor first, IStringMatcher second)
    {
        this.first = first;
        this.second = second;
    }

    public IResourceDescriptor GetFirst()
    {
        return first;
    }

    public IStringMatcher GetSecond()
    {
        return second;
    }

    public override int GetVersion()
    {
        return 0;
    }

    public override string GetLocation()
    {
        return GetFirst().GetLocation() + GetSecond().GetPattern();
    }

    public override bool Verify(IDrawingDocument document, string name)
    {
        if (!first.Verify(document, name))
        {
            return false;
        }
        return second.Matches(document, name);
    }

    public override int GetFlags()
    {
        return GetFirst().GetFlags() + GetSecond().GetLength();
    }

    /// <summary>
    /// The casts require the matcher to be a DwgObjectBase and the descriptor to be a
    /// CommandNodeBase; otherwise they throw InvalidCastException before base.AssignTarget runs.
    /// </summary>
    public override void AssignTarget(ComponentBase target)
    {
        ((DwgObjectBase)second).SetOwner(target);
        ((CommandNodeBase)first).AssignTarget(target);
        base.AssignTarget(target);
    }
}
