/// <summary>
/// Immutable page orientation wrapping one byte, with Portrait as 0 and Landscape as 1. Namespace
/// maps 0 to "portrait" and any other byte to "landscape", and Key prefixes that word, so
/// Landscape.Key() gives "orientation: landscape". Equality and hashing compare only the byte, and
/// default(PageOrientation4) holds 0, so it equals Portrait.
/// </summary>
internal struct PageOrientation4 : IPageAttribute, IKeyedBase, System.IEquatable<IKeyedBase>, System.IEquatable<PageOrientation4> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;
    private PageOrientation4(byte value) {
        this.value = value;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly PageOrientation4 Portrait = new PageOrientation4(0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly PageOrientation4 Landscape = new PageOrientation4(1);
    public string Key() {
        return string.Concat("orientation: ", Namespace());
    }
    public string Namespace() {
        if (value == 0) {
            return "portrait";
        }
        return "landscape";
    }
    public bool Equals(PageOrientation4 other) {
        return value == other.value;
    }
    /// <summary>
    /// Any IKeyedBase that is not a boxed PageOrientation4 compares unequal.
    /// </summary>
    public bool Equals(IKeyedBase other) {
        if (!(other is PageOrientation4)) {
            return false;
        }
        return Equals((PageOrientation4)other);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (!(obj is PageOrientation4)) {
            return false;
        }
        return Equals((PageOrientation4)obj);
    }
    public override int GetHashCode() {
        return value.GetHashCode();
    }
}
