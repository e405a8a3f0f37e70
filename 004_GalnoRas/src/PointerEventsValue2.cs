/// <summary>
/// A CSS2 pointer events property value.
/// </summary>
internal struct PointerEventsValue2 : IValueItem, ICssValue, global::System.IEquatable<IValueItem>, global::System.IEquatable<PointerEventsValue2>
{
    /// <summary>
    /// The property's name.
    /// </summary>
    public const string Name = "pointer-events";
    /// <summary>
    /// autopointer-events: auto
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 Auto = new PointerEventsValue2(0);
    /// <summary>
    /// nonepointer-events: none
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 None = new PointerEventsValue2(1);
    /// <summary>
    /// visiblePaintedpointer-events: visiblePainted
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 VisiblePainted = new PointerEventsValue2(2);
    /// <summary>
    /// visibleFillpointer-events: visibleFill
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 VisibleFill = new PointerEventsValue2(3);
    /// <summary>
    /// visibleStrokepointer-events: visibleStroke
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 VisibleStroke = new PointerEventsValue2(4);
    /// <summary>
    /// visiblepointer-events: visible
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 Visible = new PointerEventsValue2(5);
    /// <summary>
    /// paintedpointer-events: painted
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 Painted = new PointerEventsValue2(6);
    /// <summary>
    /// fillpointer-events: fill
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 Fill = new PointerEventsValue2(7);
    /// <summary>
    /// strokepointer-events: stroke
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 Stroke = new PointerEventsValue2(8);
    /// <summary>
    /// allpointer-events: all
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 All = new PointerEventsValue2(9);
    /// <summary>
    /// inheritpointer-events: inherit
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 Inherit = new PointerEventsValue2(10);
    /// <summary>
    /// initialpointer-events: initial
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 Initial = new PointerEventsValue2(11);
    /// <summary>
    /// unsetpointer-events: unset
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue2 Unset = new PointerEventsValue2(12);
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte _value;

    /// <summary>
    /// The constructor is private, so only the static fields above create values.
    /// default(PointerEventsValue2) has code 0 and therefore equals Auto.
    /// </summary>
    private PointerEventsValue2(byte value) => this._value = value;

    /// <inheritdoc/>
    public string PropertyName()
    {
        return Name;
    }

    /// <inheritdoc/>
    public bool IsValid()
    {
        // Every value that can be built is one of the listed keywords, so no per-value check is
        // made.
        return true;
    }

    /// <inheritdoc/>
    public CssValueKind __nfb9d046310cca442fefa2fb4() => default(CssValueKind);

    /// <inheritdoc/>
    public bool __n9b037eefa6ad24a08c8fa0b7()
    {
        ref PointerEventsValue2 self = ref this;
        // Code 0 is auto, which is also the code of an uninitialised value of this struct.
        return self._value == 0;
    }

    /// <inheritdoc/>
    public bool __n791e4493dbad0d69066f52db()
    {
        ref PointerEventsValue2 self = ref this;
        // Codes 10 to 12 are inherit, initial and unset, so this is true only for those three
        // keywords.
        return self._value >= 10 && self._value <= 12;
    }

    /// <summary>Tests if the pointer-events property can be used to target the fill area of an element with the pointer.</summary>
    /// <returns>true if pointer-events is set to visiblePainted, visibleFill, visibleStroke, visible, painted, fill, stroke, or all; otherwise, false.</returns>
    public bool IsPaintable()
    {
        ref PointerEventsValue2 self = ref this;
        // Codes 2 to 9 run from visiblePainted to all. The numbering of the static fields must
        // stay contiguous for this range test to keep matching those eight keywords.
        return self._value >= 2 && self._value <= 9;
    }

    /// <inheritdoc/>
    public string __n8b160fd812a032edac2bc60a()
    {
        // Each case must match the code given to the static field of the same keyword, because
        // this text is what gets written out as CSS.
        switch (this._value)
        {
            case 0:
                return "auto";
            case 1:
                return "none";
            case 2:
                return "visiblePainted";
            case 3:
                return "visibleFill";
            case 4:
                return "visibleStroke";
            case 5:
                return "visible";
            case 6:
                return "painted";
            case 7:
                return "fill";
            case 8:
                return "stroke";
            case 9:
                return "all";
            case 10:
                return "inherit";
            case 11:
                return "initial";
            case 12:
                return "unset";
            default:
                // Reached only by a code outside 0 to 12. No static field produces such a code.
                throw new global::System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this._value));
        }
    }

    /// <inheritdoc/>
    public string ToCssString(IStringAttributes rule)
    {
        // Both serialisers use the same keyword text, so ToCssString and WriteCss produce matching
        // output.
        return HtmlSerializer.FormatCssDeclaration(Name, this.__n8b160fd812a032edac2bc60a(), rule);
    }

    /// <inheritdoc/>
    public void WriteCss(IStringAttributes rule, global::System.IO.TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, this.__n8b160fd812a032edac2bc60a(), rule, writer);
    }

    /// <summary>
    /// Compares this object with another one.
    /// </summary>
    /// <param name="other">The other object to compare with.</param>
    /// <returns>True in case of equality, otherwise false.</returns>
    public bool Equals(PointerEventsValue2 other)
    {
        ref PointerEventsValue2 self = ref this;
        return self._value == other._value;
    }

    /// <inheritdoc/>
    bool global::System.IEquatable<IValueItem>.Equals(IValueItem other) => this.Equals((object)other);

    /// <summary>
    /// Compares this object with another one.
    /// </summary>
    /// <param name="obj">The other object to compare with.</param>
    /// <returns>True in case of equality, otherwise false.</returns>
    public override bool Equals(object obj)
    {
        // This is also reached from IEquatable<IValueItem>.Equals, which boxes its argument. Any
        // IValueItem that is not this struct compares unequal.
        if (Validator.IsNull(obj))
        {
            return false;
        }

        // Equality depends only on the code, which matches GetHashCode, so equal values hash
        // alike.
        if (obj is PointerEventsValue2 other)
        {
            ref PointerEventsValue2 self = ref this;
            return self.Equals(other);
        }

        return false;
    }

    /// <summary>
    /// Gets the hashcode of this object.
    /// A value type must override the hashcode function.
    /// </summary>
    /// <returns>The hash of the object.</returns>
    public override int GetHashCode() => this._value.GetHashCode();

    /// <summary>
    /// The equals operator.
    /// </summary>
    /// <param name="a">The first instance.</param>
    /// <param name="other">The second instance.</param>
    /// <returns>True if both instances are equal, otherwise false.</returns>
    public static bool operator ==(PointerEventsValue2 a, PointerEventsValue2 other) => a.Equals(other);

    /// <summary>
    /// The unequals operator.
    /// </summary>
    /// <param name="a">The first instance.</param>
    /// <param name="other">The second instance.</param>
    /// <returns>True if both instances are not equal, otherwise false.</returns>
    public static bool operator !=(PointerEventsValue2 a, PointerEventsValue2 other) => !a.Equals(other);

    /// <summary>
    /// Tries to return an instance for the given keyword.
    /// </summary>
    /// <param name="keyword">The keyword to search for.</param>
    /// <returns>The matching value, or null when the keyword is not recognized.</returns>
    public static PointerEventsValue2? TryFromKeyword(string keyword)
    {
        // Matching ignores case and uses ordinal rules, so "AUTO" and "auto" both give Auto.
        if ("auto".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.Auto;
        }

        if ("none".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.None;
        }

        if ("visiblePainted".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.VisiblePainted;
        }

        if ("visibleFill".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.VisibleFill;
        }

        if ("visibleStroke".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.VisibleStroke;
        }

        if ("visible".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.Visible;
        }

        if ("painted".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.Painted;
        }

        if ("fill".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.Fill;
        }

        if ("stroke".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.Stroke;
        }

        if ("all".Equals(keyword, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return PointerEventsValue2.All;
        }

        // Anything not matched above, including null, yields null. Checks run in order and stop at
        // the first match.
        return default;
    }
}
