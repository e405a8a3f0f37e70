/// <summary>
/// Adds a linked matrix to a cache key and folds it into equality, hashing and text form, each
/// combined with the base class's result.
/// </summary>
internal abstract class KeyedItem3 : FileCacheKey {
    private AffineMatrix2 linkedValue;
    internal AffineMatrix2 GetLinkedValue() {
        return linkedValue;
    }
    internal void SetLinkedValue(AffineMatrix2 value) {
        linkedValue = value;
    }
    public override string ToString() {
        string format = ResourceStrings2.GetString(-923736576);
        return string.Format(format, base.ToString(), linkedValue);
    }
    protected bool SameValueAs(KeyedItem3 other) {
        if (!IsSameAs(other)) {
            return false;
        }
        return object.Equals(linkedValue, other.linkedValue);
    }
    /// <summary>
    /// Objects are equal only when their runtime types are identical; then base identity and linked
    /// values are compared, and two null values match.
    /// </summary>
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return SameValueAs((KeyedItem3)obj);
    }
    public override int GetHashCode() {
        int hash = base.GetHashCode() * 397;
        // A null linked value adds 0, so the hash is then just the base hash times 397.
        int valueHash = linkedValue != null ? linkedValue.GetHashCode() : 0;
        return hash ^ valueHash;
    }
}
