internal partial struct BackgroundPosition2 : System.IEquatable<BackgroundPosition2>, IEquatableText, System.IEquatable<IEquatableText> {
    /// <summary>
    /// Flag byte that is part of equality and the first input to GetHashCode; Origin sets it to
    /// zero.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte flags;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssLength2 horizontalOffset;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssLength2 verticalOffset;
    private BackgroundPosition2(byte flags, CssLength2 horizontalOffset, CssLength2 verticalOffset) {
        this.flags = flags;
        this.horizontalOffset = horizontalOffset;
        this.verticalOffset = verticalOffset;
    }
    /// <summary>
    /// Origin is the all-zero value: flags 0 and both offsets CssLength2.Zero.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BackgroundPosition2 Origin = new BackgroundPosition2(0, CssLength2.Zero, CssLength2.Zero);
    public override string ToString() {
        // When HashKey returns true, the offsets are not formatted and the fixed text "0% 0%" is
        // returned.
        if (HashKey()) {
            return "0% 0%";
        }
        // Otherwise four words are joined with spaces; for example, a value measured from the
        // right and the bottom yields "right <h> bottom <v>", each offset in its own ToString
        // form.
        string horizontal = IsFromRight() ? "right" : "left";
        string vertical = IsFromBottom() ? "bottom" : "top";
        object[] args = new object[4];
        args[0] = horizontal;
        args[1] = horizontalOffset.ToString();
        args[2] = vertical;
        args[3] = verticalOffset.ToString();
        return string.Format("{0} {1} {2} {3}", args);
    }
    public bool Equals(BackgroundPosition2 other) {
        return AreEqual(this, other);
    }
    public bool Equals(IEquatableText other) {
        if (other == null) {
            return false;
        }
        // Because BackgroundPosition2 is a struct, this test passes only when the interface
        // reference holds a boxed BackgroundPosition2, which is then unboxed and compared by
        // value.
        if (!((object)other is BackgroundPosition2)) {
            return false;
        }
        return Equals((BackgroundPosition2)(object)other);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (!(obj is BackgroundPosition2)) {
            return false;
        }
        return Equals((BackgroundPosition2)obj);
    }
    /// <summary>
    /// Both operators delegate to Equals and so agree with AreEqual; as struct operands, neither
    /// side can be null.
    /// </summary>
    public static bool operator ==(BackgroundPosition2 left, BackgroundPosition2 right) {
        return left.Equals(right);
    }
    public static bool operator !=(BackgroundPosition2 left, BackgroundPosition2 right) {
        return !left.Equals(right);
    }
    /// <summary>
    /// Multiply-by-397 and xor steps mix flags, then the horizontal offset, then the vertical
    /// offset, so swapping the two offsets usually changes the hash.
    /// </summary>
    public override int GetHashCode() {
        int hash = flags.GetHashCode() * 397;
        hash = (hash ^ horizontalOffset.GetHashCode()) * 397;
        return hash ^ verticalOffset.GetHashCode();
    }
    internal enum HorizontalDirection : int {
        FromLeftToRight = 0,
        FromRightToLeft = 1,
    }
    internal enum VerticalDirection : byte {
        FromTopToBottom = 0,
        FromBottomToTop = 1,
    }
}
