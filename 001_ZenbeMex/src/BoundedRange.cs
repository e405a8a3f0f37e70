/// <summary>
/// Holds a left and a right ContentWriter6 bound, a deleted flag and a link to an earlier
/// BoundedRange, and decides whether each bound is worth reporting. GetRange and GetRangeFallback
/// return the left bound unless it is null or its properties equal those of the left bound of the
/// nearest earlier range whose autonomousSectionProperties flag is set. Both being null also counts
/// as equal. GetTail returns the right bound unless it is null or its properties equal the left
/// bound's, compared through GetProperties().IsEqualTo. The shared EMPTY instance has no bounds, so
/// all three getters return null for it.
/// </summary>
internal sealed class BoundedRange
{
    private readonly ContentWriter6 before;
    private readonly ContentWriter6 after;
    private readonly bool deleted;
    private readonly BoundedRange previousSection;
    private readonly bool autonomousSectionProperties;

    internal BoundedRange(ContentWriter6 before, ContentWriter6 after, bool deleted, BoundedRange previousSection, bool autonomousSectionProperties)
    {
        this.before = before;
        this.deleted = deleted;
        this.previousSection = previousSection;
        this.autonomousSectionProperties = autonomousSectionProperties;
        this.after = after;
    }

    private static readonly BoundedRange EMPTY = new BoundedRange(null, null, true, null, true);

    internal PropertyValue GetRange()
    {
        if (HasNoLeft() || IsSameAsBarrier())
            return null;
        return GetLeftBound();
    }

    internal PropertyValue GetTail()
    {
        if (HasNoRight() || LeftContainsRight())
            return null;
        return GetRightBound();
    }

    internal PropertyValue GetRangeFallback()
    {
        if (HasNoLeft() || IsSameAsBarrier())
            return null;
        return GetLeftBound();
    }

    private ContentWriter6 FindInheritedBefore()
    {
        for (BoundedRange cur = this.previousSection; cur != null; cur = cur.previousSection)
        {
            if (cur.autonomousSectionProperties)
                return cur.GetLeftBound();
        }

        return null;
    }

    internal bool HasNoLeft()
    {
        return GetLeftBound() == null;
    }

    internal bool IsSameAsBarrier()
    {
        ContentWriter6 prev = FindInheritedBefore();
        return GetLeftBound() == null && prev == null ||
            GetLeftBound() != null && prev != null && GetLeftBound().GetProperties().IsEqualTo(prev.GetProperties());
    }

    internal bool HasNoRight()
    {
        return GetRightBound() == null;
    }

    internal bool LeftContainsRight()
    {
        return !HasNoRight() && !HasNoLeft() &&
            GetLeftBound().GetProperties().IsEqualTo(GetRightBound().GetProperties());
    }

    internal ContentWriter6 GetLeftBound()
    {
        return this.before;
    }

    internal ContentWriter6 GetRightBound()
    {
        return this.after;
    }

    internal bool IncludesEnds()
    {
        return this.deleted;
    }

    internal static BoundedRange GetEmpty()
    {
        return EMPTY;
    }
}
