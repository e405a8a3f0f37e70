/// <summary>
/// Immutable pair of unsigned integers with value equality: two pairs are equal exactly when both
/// parts match, and == and != defer to Equals.
/// </summary>
internal readonly struct UintPair : System.IEquatable<UintPair> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly uint first;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly uint second;
    public UintPair(uint first, uint second) {
        this.first = first;
        this.second = second;
    }
    public uint GetFirst() {
        return first;
    }
    public uint GetSecond() {
        return second;
    }
    public static bool operator ==(UintPair left, UintPair right) {
        return left.Equals(right);
    }
    public static bool operator !=(UintPair left, UintPair right) {
        return !left.Equals(right);
    }
    public override bool Equals(object obj) {
        // Null and boxed values of other types compare unequal.
        if (obj is UintPair) {
            UintPair other = (UintPair)obj;
            return Equals(other);
        }
        return false;
    }
    public bool Equals(UintPair other) {
        return GetFirst() == other.GetFirst() && GetSecond() == other.GetSecond();
    }
    /// <summary>
    /// XOR of the two parts, so (1, 2) and (2, 1) both hash to 3 and (5, 5) hashes to 0; Equals
    /// still tells swapped pairs apart.
    /// </summary>
    public override int GetHashCode() {
        return (int)(GetFirst() ^ GetSecond());
    }
    public override string ToString() {
        return string.Format(StringTable.Get(1246194151), GetFirst(), GetSecond());
    }
}
