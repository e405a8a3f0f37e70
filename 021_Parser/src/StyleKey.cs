/// <summary>
/// A key whose equality, hash and text use only the code and ignore the flags, so (5, 1) and (5, 2)
/// are equal and fall into one dictionary slot. It is a value type, so each copy carries its own
/// code.
/// </summary>
internal struct StyleKey
{
    private int code;
    private readonly byte flags;
    public StyleKey(int code, byte flags) : this() { SetCode(code); this.flags = flags; }
    public int GetCode() { return code; }
    /// <summary>
    /// Changing the code of a key already stored in a hashed collection leaves it under its old
    /// hash, where lookups will not find it.
    /// </summary>
    public void SetCode(int value) => code = value;
    public byte GetFlags() { return flags; }
    public override bool Equals(object obj) { if (obj is StyleKey) { StyleKey other = (StyleKey)obj; return IsEqualTo(other); } return false; }
    public bool IsEqualTo(StyleKey other) { return other.GetCode() == GetCode(); }
    public static bool operator ==(StyleKey left, StyleKey right) { return left.IsEqualTo(right); }
    public static bool operator !=(StyleKey left, StyleKey right) { return !(left == right); }
    public override int GetHashCode() { return GetCode().GetHashCode(); }
    public override string ToString() { return GetCode().ToString(); }
}
