/*
 * Models the CSS margin shorthand as either a global keyword or four side values, each a length or
 * auto. The keyword code is fixed at construction, while the sides can be replaced through the
 * per-side setters, which accept only non-global longhand properties; the getters wrap the stored
 * side back into its longhand type. ValueText turns the state into CSS text, and ToCssString and
 * WriteCss pass that text with the property name to the HTML serializer. Equality compares the
 * keyword code and all four sides.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed class MarginStyle : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<MarginStyle>
{
    public const string Name = "margin";

    /// <summary>
    /// Keyword code: 0 means the side values are used, 1 is inherit, 2 initial and 3 unset, as
    /// ValueText and IsGlobal read it back.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte globalKeyword;

    /// <summary>
    /// Sides start at zero, so a new instance with no sides set serializes as "0".
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LengthOrAuto topValue = LengthOrAuto.Zero;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LengthOrAuto rightValue = LengthOrAuto.Zero;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LengthOrAuto bottomValue = LengthOrAuto.Zero;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LengthOrAuto leftValue = LengthOrAuto.Zero;

    public MarginStyle()
    {
        this.globalKeyword = 0;
    }

    /// <summary>
    /// Private, so only the keyword instances below can carry a non-zero code.
    /// </summary>
    private MarginStyle(byte code)
    {
        this.globalKeyword = code;
    }

    private MarginStyle(LengthOrAuto top, LengthOrAuto right, LengthOrAuto bottom, LengthOrAuto left)
    {
        this.globalKeyword = 0;
        this.topValue = top;
        this.rightValue = right;
        this.bottomValue = bottom;
        this.leftValue = left;
    }

    /// <summary>
    /// A global keyword on any longhand cannot be stored in a side, so it is rejected before any
    /// side is copied.
    /// </summary>
    public MarginStyle(MarginTopProperty top, MarginRightValue2 right,
                           MarginBottom bottom, LeftMargin left)
    {
        this.globalKeyword = 0;
        if (top.IsGlobal || right.IsGlobal || left.IsGlobal || bottom.IsGlobal)
        {
            throw new ArgumentException("All specified margin values should not have global state");
        }

        this.topValue = top.GetValue();
        this.rightValue = right.GetValue();
        this.bottomValue = bottom.GetValue();
        this.leftValue = left.GetValue();

    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    /// <summary>
    /// An instance that represents the 'margin' property of an element with the specified value set.
    /// </summary>
    public static readonly MarginStyle Explicit = new MarginStyle(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    /// <summary>
    /// An instance that represents the 'margin' property of an element with the 'inherit' value set.
    /// </summary>
    public static readonly MarginStyle Inherit = new MarginStyle(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    /// <summary>
    /// An instance that represents the 'margin' property of an element with the 'initial' value set.
    /// </summary>
    public static readonly MarginStyle Initial = new MarginStyle(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    /// <summary>
    /// An instance that represents the 'margin' property of an element with the 'unset' value set.
    /// </summary>
    public static readonly MarginStyle Unset = new MarginStyle(3);

    public string PropertyName => Name;

    public bool IsValid => false;

    public CssValueKind ValueKind => CssValueKind.Shorthand;

    public bool IsGlobal
    {
        // True only for codes 1 through 3; code 0 and any code above 3 count as not global.
        get { return globalKeyword < 1 ? false : globalKeyword <= 3; }
    }

    public bool IsZero
    {
        get
        {
            // A global instance is never zero, even though its sides keep their zero defaults.
            if (globalKeyword != 0 || !this.topValue.IsZero() || !this.rightValue.IsZero() || !this.bottomValue.IsZero())
            {
                return false;
            }

            return this.leftValue.IsZero();
        }
    }

    /// <summary>
    /// Returns true only when all four sides are auto; a length on any side gives false.
    /// </summary>
    public bool HasAllValues()
    {
        if (!this.topValue.IsAuto() || !this.rightValue.IsAuto() || !this.bottomValue.IsAuto())
        {
            return false;
        }

        return this.leftValue.IsAuto();
    }

    public MarginTopProperty GetTop()
    {
        return MarginTopProperty.FromValue(this.topValue);
    }

    /// <summary>
    /// Setters only replace the side value and leave the keyword code unchanged.
    /// </summary>
    public void SetTop(MarginTopProperty value)
    {
        if (value.IsGlobal)
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "margin-top"), "value");
        }
        this.topValue = value.GetValue();
    }

    public MarginRightValue2 GetRight()
    {
        return MarginRightValue2.FromValue(this.rightValue);
    }

    public void SetRight(MarginRightValue2 value)
    {
        if (value.IsGlobal)
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "margin-right"), "value");
        }
        this.rightValue = value.GetValue();
    }

    public MarginBottom GetBottom()
    {
        return MarginBottom.FromUnit(this.bottomValue);
    }

    public void SetBottom(MarginBottom value)
    {
        if (value.IsGlobal)
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "margin-bottom"), "value");
        }
        this.bottomValue = value.GetValue();
    }

    public LeftMargin GetLeft()
    {
        return LeftMargin.FromValue(this.leftValue);
    }

    public void SetLeft(LeftMargin value)
    {
        if (value.IsGlobal)
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "margin-left"), "value");
        }
        this.leftValue = value.GetValue();
    }

    public string ValueText
    {
        get
        {
            // The zero check comes first so all-zero sides print as "0" rather than four zeros; it
            // cannot catch a global instance because IsZero requires code 0.
            if (this.IsZero)
            {
                return @"0";
            }

            if (this.IsGlobal)
            {
                switch (this.globalKeyword)
                {
                    case 1:
                        return @"inherit";
                    case 2:
                        return @"initial";
                    case 3:
                        return @"unset";
                    default:
                        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.globalKeyword));
                }
            }

            // All sides auto, for example from CreateDefault, collapse to the top value alone.
            if (this.HasAllValues())
            {
                return this.topValue.Serialize();
            }

            // Four equal non-auto sides also collapse to one value, e.g. 5px on each side gives
            // "5px"; there is no two- or three-value shortening, so 1px 2px 1px 2px is written in
            // full.
            if (!this.topValue.IsAuto() && !this.rightValue.IsAuto() && !this.bottomValue.IsAuto() && !this.leftValue.IsAuto()
                && Validator.AllEqual(new[] { this.topValue, this.rightValue, this.bottomValue, this.leftValue }))
            {
                return this.topValue.Serialize();
            }

            return this.topValue.Serialize() + @" " + this.rightValue.Serialize() + @" " + this.bottomValue.Serialize() + @" " + this.leftValue.Serialize();
        }
    }

    /// <summary>
    /// Both output methods share ValueText, so the shorthand rules above decide what is written.
    /// </summary>
    public string ToCssString(IStringAttributes hl)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, this.ValueText, hl);
    }

    public void WriteCss(IStringAttributes hl, System.IO.TextWriter tw)
    {
        HtmlSerializer.WriteCssDeclaration(Name, this.ValueText, hl, tw);
    }

    private static bool AreEqual(MarginStyle left, MarginStyle right)
    {
        // Reference equality first, then the null checks, then the global keyword code and the four
        // sides are compared one by one.
        if ((object)left == (object)right)
        {
            return true;
        }

        if ((object)right == null)
        {
            return false;
        }

        if ((object)left == null)
        {
            return false;
        }
        return left.globalKeyword == right.globalKeyword &&
            left.topValue == right.topValue &&
            left.rightValue == right.rightValue &&
            left.bottomValue == right.bottomValue &&
            left.leftValue == right.leftValue;
    }

    public bool Equals(MarginStyle other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// IValueItem does not convert implicitly to MarginStyle, so this call resolves to
    /// Equals(object), which gives false for any item that is not a MarginStyle.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem obj)
    {
        return this.Equals(obj);
    }

    public override bool Equals(object obj)
    {
        MarginStyle p = null;
        // The as cast yields null for other types, which AreEqual turns into false.
        return (obj != null) && AreEqual(this, p = obj as MarginStyle);
    }

    public override int GetHashCode()
    {
        // Only the readonly keyword code is used, because the sides can change after creation.
        return this.globalKeyword.GetHashCode();
    }

    public static bool operator ==(MarginStyle left, MarginStyle right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(MarginStyle left, MarginStyle right)
    {
        return !AreEqual(left, right);
    }

    /// <summary>
    /// Same value on all four sides, with keyword code 0.
    /// </summary>
    public static MarginStyle FromValue(LengthOrAuto value)
    {
        return new MarginStyle(value, value, value, value);
    }

    public static MarginStyle FromLength(Length value)
    {
        var property = LengthOrAuto.FromLength(value);
        return new MarginStyle(property, property, property, property);
    }

    /// <summary>
    /// Sets all sides to auto, which ValueText reduces to a single value.
    /// </summary>
    public static MarginStyle CreateDefault()
    {
        var property = LengthOrAuto.Auto;
        return new MarginStyle(property, property, property, property);
    }
}
