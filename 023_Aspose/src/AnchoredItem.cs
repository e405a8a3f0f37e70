/// <summary>
/// Wraps a ReadContext with an optional BoundingRect anchor and makes equality depend on both.
/// Equals accepts only an object of exactly the same runtime type. It then compares the base state
/// through Matches and the anchors through object.Equals, so two null anchors count as equal.
/// </summary>
internal sealed class AnchoredItem : ReadContext
{
    private BoundingRect anchor;

    internal AnchoredItem(ReadContext source)
        : base(source)
    {
    }

    internal BoundingRect GetAnchor()
    {
        return anchor;
    }

    internal void SetAnchor(BoundingRect value)
    {
        anchor = value;
    }

    protected bool MatchesDerived(AnchoredItem other)
    {
        return base.Matches(other) && object.Equals(anchor, other.anchor);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return MatchesDerived((AnchoredItem)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() * 397 ^ ((anchor != null) ? anchor.GetHashCode() : 0);
    }
}
