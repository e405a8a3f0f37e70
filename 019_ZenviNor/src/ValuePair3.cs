/// <summary>
/// Holds two LineWeight2 values with value equality. Two instances are equal when their runtime
/// types match exactly and both fields are equal by object.Equals. Two null fields count as equal.
/// </summary>
internal sealed class ValuePair3 : RecordBase7 {
    private LineWeight2 first;
    private LineWeight2 second;
    internal LineWeight2 GetFirst() {
        return first;
    }
    internal void SetFirst(LineWeight2 value) {
        first = value;
    }
    internal LineWeight2 GetSecond() {
        return second;
    }
    internal void SetSecond(LineWeight2 value) {
        second = value;
    }
    /// <summary>
    /// Expects a non-null other; Equals guarantees that before calling.
    /// </summary>
    protected bool EqualsCore(ValuePair3 other) {
        if (!object.Equals(first, other.first)) {
            return false;
        }
        return object.Equals(second, other.second);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        // The exact-type check rejects any other type before the cast.
        if (obj.GetType() != GetType()) {
            return false;
        }
        return EqualsCore((ValuePair3)obj);
    }
    public override int GetHashCode() {
        int firstHash = first != null ? first.GetHashCode() : 0;
        int secondHash = second != null ? second.GetHashCode() : 0;
        // Null fields hash as 0. Equal field pairs give equal hashes as long as LineWeight2's
        // Equals and GetHashCode agree. Swapping first and second usually changes the hash,
        // because of the 397 multiplier.
        return (firstHash * 397) ^ secondHash;
    }
}
