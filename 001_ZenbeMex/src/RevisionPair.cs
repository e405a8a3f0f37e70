/// <summary>
/// A pair of objects compared by reference identity of both members rather than by their own
/// Equals.
/// </summary>
internal sealed class RevisionPair {
    private readonly object first;
    private readonly object second;
    public RevisionPair(object first, object second) {
        this.first = first;
        this.second = second;
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        RevisionPair other = obj as RevisionPair;
        if (other == null) {
            return false;
        }
        return Equals(other);
    }
    public bool Equals(RevisionPair other) {
        if (other == null) {
            return false;
        }
        return first == other.first && second == other.second;
    }
    public override int GetHashCode() {
        // Calls GetHashCode on both members, so both must be non-null to be hashed. XOR gives (a,
        // b) and (b, a) the same hash although they are unequal.
        return first.GetHashCode() ^ second.GetHashCode();
    }
    public object First() {
        return first;
    }
    public object Second() {
        return second;
    }
}
