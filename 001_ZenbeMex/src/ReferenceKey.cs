#pragma warning disable 1591

internal sealed class ReferenceKey
{
    private readonly BaselineShift mShift;

    public ReferenceKey(BaselineShift shift)
    {
        mShift = shift;
    }

    /// <summary>
    /// The type check happens before the cast, so the cast cannot fail.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == this) return true;
        if (!ArgumentGuard.AreEquivalent(this, obj)) return false;

        ReferenceKey other = (ReferenceKey)obj;
        return this.mShift.IsEquivalentTo(other.mShift);
    }

    /// <summary>
    /// Combines text, font name and font size, so shifts that are equivalent should agree on all
    /// three.
    /// </summary>
    public override int GetHashCode()
    {
        return this.mShift.GetText().GetHashCode() ^ this.mShift.GetFont().GetName().GetHashCode() ^ this.mShift.GetFont().GetSize().GetHashCode();
    }
}
