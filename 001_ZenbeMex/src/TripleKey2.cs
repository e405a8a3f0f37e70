/// <summary>
/// Holds three RangeValue parts. Two instances count as equal when ArgumentGuard.AreEquivalent
/// accepts the pair and all three parts are equal by Equals; the hash XORs the three parts' hashes.
/// Clone makes a shallow MemberwiseClone, so the RangeValue references are shared, then passes
/// CloneProperties() to TabStops on the copy. The setters change the parts in place.
/// </summary>
internal sealed class TripleKey2 : PropertyHolderBase {
    private RangeValue first;
    private RangeValue second;
    private RangeValue third;

    public TripleKey2() {
    }

    public override bool Equals(object obj) {
        if (obj == this) {
            return true;
        }

        if (!ArgumentGuard.AreEquivalent(this, obj)) {
            return false;
        }

        TripleKey2 p = (TripleKey2)obj;

        return GetFirst().Equals(p.GetFirst()) && GetSecond().Equals(p.GetSecond())
                                      && GetThird().Equals(p.GetThird());
    }

    public override int GetHashCode() {
        return GetFirst().GetHashCode() ^ GetSecond().GetHashCode()
                                    ^ GetThird().GetHashCode();
    }

    internal TripleKey2 Clone() {
        TripleKey2 clone = (TripleKey2)MemberwiseClone();
        clone.TabStops(CloneProperties());
        return clone;
    }

    internal RangeValue GetFirst() {
        return first;
    }

    internal void SetFirst(RangeValue value) {
        first = value;
    }

    internal RangeValue GetSecond() {
        return second;
    }

    internal void SetSecond(RangeValue value) {
        second = value;
    }

    internal RangeValue GetThird() {
        return third;
    }

    internal void SetThird(RangeValue value) {
        third = value;
    }
}
