/// <summary>
/// Represents a CSS border-radius value either as one of three global keywords or as four
/// per-corner LengthPair2 radii, and turns it into CSS text. A nonzero globalValue marks a keyword
/// instance: the indexer then refuses access, and equality and hashing look only at that byte.
/// Revision chooses the text form. It tries an all-zero "0" first, then the keyword, then one
/// shared corner value, then the full horizontal / vertical list. Both serializer overloads pass
/// that text, with Name, to CssWriter.vqd.
/// </summary>
internal sealed class BorderRadius3 : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<BorderRadius3> {
    public const string Name = "border-radius";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte globalValue;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LengthPair2 topLeft;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LengthPair2 topRight;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LengthPair2 bottomRight;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LengthPair2 bottomLeft;
    public BorderRadius3() {
        globalValue = 0;
        bottomLeft = LengthPair2.Default;
        bottomRight = topRight = topLeft = LengthPair2.Default;
    }
    /// <summary>
    /// Used by the three keyword instances below; the corner fields are not assigned here and keep
    /// their default.
    /// </summary>
    private BorderRadius3(byte globalValue) {
        this.globalValue = globalValue;
    }
    public BorderRadius3(LengthPair2 topLeft, LengthPair2 topRight, LengthPair2 bottomRight, LengthPair2 bottomLeft) {
        globalValue = 0;
        this.topLeft = topLeft;
        this.topRight = topRight;
        this.bottomRight = bottomRight;
        this.bottomLeft = bottomLeft;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderRadius3 Inherit = new BorderRadius3((byte)1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderRadius3 Initial = new BorderRadius3((byte)2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderRadius3 Unset = new BorderRadius3((byte)3);
    public string Version() {
        return Name;
    }
    public bool IsDeprecated() {
        return false;
    }
    public ValueKind Origin() {
        return ValueKind.BorderRadius;
    }
    /// <summary>
    /// True only when no global value is set and all four corners report IsZero. Revision then
    /// writes "0", and AreCornersEqual returns early without building its array.
    /// </summary>
    public bool HashKey() {
        if (globalValue != 0) {
            return false;
        }
        return topLeft.IsZero() && topRight.IsZero() && bottomRight.IsZero() && bottomLeft.IsZero();
    }
    /// <summary>
    /// Any nonzero global value counts, so each of Inherit, Initial and Unset returns true here.
    /// </summary>
    public bool IsStable() {
        return globalValue > 0;
    }
    public bool AreCornersEqual() {
        if (HashKey()) {
            return true;
        }
        // Corners go into the array in the same clockwise order, from top-left, that Revision uses
        // for its full form.
        LengthPair2[] corners = new LengthPair2[4];
        corners[0] = topLeft;
        corners[1] = topRight;
        corners[2] = bottomRight;
        corners[3] = bottomLeft;
        return ValueValidator.AllEqual<LengthPair2>(corners);
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public LengthPair2 this[GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner corner] {
        get {
            // Keyword instances have no meaningful corners, so both the getter and the setter
            // throw instead of returning or changing the unassigned fields.
            if (IsStable()) {
                throw new System.InvalidOperationException("This border-radius instance has global value");
            }
            switch (corner) {
            case GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.TopLeft:
                return topLeft;
            case GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.TopRight:
                return topRight;
            case GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.BottomRight:
                return bottomRight;
            case GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.BottomLeft:
                return bottomLeft;
            default:
                throw new System.InvalidOperationException(string.Format("Internal eror - Unknown value '{0}' ({1}) of 'Corner' enum", corner, (int)corner));
            }
        }
        set {
            if (IsStable()) {
                throw new System.InvalidOperationException("This border-radius instance has global value");
            }
            switch (corner) {
            case GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.TopLeft:
                topLeft = value;
                return;
            case GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.TopRight:
                topRight = value;
                return;
            case GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.BottomRight:
                bottomRight = value;
                return;
            case GalnoRas.Viewer.HtmlCss.Css.DataTypes.Corner.BottomLeft:
                bottomLeft = value;
                return;
            default:
                throw new System.InvalidOperationException(string.Format("Internal eror - Unknown value '{0}' ({1}) of 'Corner' enum", corner, (int)corner));
            }
        }
    }
    public string Revision() {
        // The checks run in a fixed order: all-zero, then keyword, then a single shared value. A
        // globalValue outside 1 to 3 falls through the switch to the corner forms.
        if (HashKey()) {
            return "0";
        }
        if (IsStable()) {
            switch (globalValue) {
            default:
                break;
            case 1:
                return "inherit";
            case 2:
                return "initial";
            case 3:
                return "unset";
            }
        }
        // When all corners match, topLeft stands for all four and is written once via ToCssString.
        if (this.AreCornersEqual()) {
            return topLeft.ToCssString();
        }
        // Horizontal radii of the four corners come first, then a slash, then the vertical radii.
        // Example: horizontals printing as a, b, c, d and verticals as e, f, g, h give "a b c d /
        // e f g h".
        object[] parts = new object[8];
        parts[0] = topLeft.GetHorizontal().ToString();
        parts[1] = topRight.GetHorizontal().ToString();
        parts[2] = bottomRight.GetHorizontal().ToString();
        parts[3] = bottomLeft.GetHorizontal().ToString();
        parts[4] = topLeft.GetVertical().ToString();
        parts[5] = topRight.GetVertical().ToString();
        parts[6] = bottomRight.GetVertical().ToString();
        parts[7] = bottomLeft.GetVertical().ToString();
        return string.Format("{0} {1} {2} {3} / {4} {5} {6} {7}", parts);
    }
    /// <summary>
    /// Returns the written declaration; the overload below sends the same Name and Revision() text
    /// to the given writer instead.
    /// </summary>
    public string __n8d0bb5cffad157a9be152011(FormatOptions options) {
        return CssWriter.vqd(Name, Revision(), options);
    }
    public void __n8d0bb5cffad157a9be152011(FormatOptions options, System.IO.TextWriter writer) {
        CssWriter.vqd(Name, Revision(), options, writer);
    }
    /// <summary>
    /// Reference identity settles same-instance and both-null cases first. A null on only one side
    /// is unequal. A differing global value is unequal. A matching nonzero global value is equal
    /// without looking at corners. Otherwise all four corners must pass Equals.
    /// </summary>
    private static bool AreEqual(BorderRadius3 a, BorderRadius3 b) {
        if ((object)a == (object)b) {
            return true;
        }
        if ((object)b == null) {
            return false;
        }
        if ((object)a == null) {
            return false;
        }
        if (a.globalValue != b.globalValue) {
            return false;
        }
        if (a.globalValue == b.globalValue && a.globalValue > 0) {
            return true;
        }
        return a.topLeft.Equals(b.topLeft) && a.topRight.Equals(b.topRight) && a.bottomRight.Equals(b.bottomRight) && a.bottomLeft.Equals(b.bottomLeft);
    }
    public bool Equals(BorderRadius3 other) {
        return AreEqual(this, other);
    }
    /// <summary>
    /// Routed through Equals(object), so any IVersionedItem that is not a BorderRadius3 compares
    /// unequal.
    /// </summary>
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other) {
        return Equals((object)other);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (!(obj is BorderRadius3)) {
            return false;
        }
        return AreEqual(this, (BorderRadius3)obj);
    }
    public override int GetHashCode() {
        // Keyword instances hash to their byte (1, 2 or 3). This matches AreEqual, which ignores
        // corners for them.
        if (globalValue > 0) {
            return globalValue;
        }
        // Unchecked lets the multiply-by-31 mixing wrap on overflow instead of throwing. Corner
        // order matters, so swapping two corners usually changes the hash.
        unchecked {
            int hash = topLeft.GetHashCode();
            hash = hash * 31 + topRight.GetHashCode();
            hash = hash * 31 + bottomRight.GetHashCode();
            hash = hash * 31 + bottomLeft.GetHashCode();
            return hash;
        }
    }
    /// <summary>
    /// Both operators go through AreEqual, so comparing with null works and null == null is true.
    /// </summary>
    public static bool operator ==(BorderRadius3 a, BorderRadius3 b) {
        return AreEqual(a, b);
    }
    public static bool operator !=(BorderRadius3 a, BorderRadius3 b) {
        return !AreEqual(a, b);
    }
}
