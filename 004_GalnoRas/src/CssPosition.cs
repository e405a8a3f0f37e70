/*
 * Represents the CSS position property as a one-byte code with eight fixed instances: five
 * position keywords and three CSS-wide keywords. Keyword turns the code back into text, and both
 * serialization methods pass that text with the property name to HtmlSerializer. TryFromKeyword
 * parses only the five position keywords. Equality and hashing rest on the byte alone.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct CssPosition : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CssPosition>
{
    public const string Name = "position";

    /// <summary>
    /// Codes 0 to 4 are the position keywords and codes 5 to 7 are the CSS-wide ones. IsDefault and
    /// IsCssWideKeyword depend on this layout.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    private CssPosition(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssPosition Static = new CssPosition(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssPosition Relative = new CssPosition(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssPosition Absolute = new CssPosition(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssPosition Fixed = new CssPosition(3);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssPosition Sticky = new CssPosition(4);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssPosition Inherit = new CssPosition(5);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssPosition Initial = new CssPosition(6);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssPosition Unset = new CssPosition(7);

    public string PropertyName
    {
        get { return Name; }
    }

    public bool IsValid
    {
        get { return false; }
    }

    public CssValueKind ValueKind
    {
        get { return CssValueKind.Keyword; }
    }

    public bool IsDefault
    {
        // This is true only for code 0, static. A default-initialized struct also holds 0, so it
        // counts as default as well.
        get { return this.value == 0; }
    }

    public bool IsCssWideKeyword
    {
        // Codes 5, 6 and 7 are inherit, initial and unset.
        get { return this.value >= 5 && this.value <= 7; }
    }

    public string Keyword
    {
        get
        {
            switch (this.value)
            {
                case 0:
                    return "static";
                case 1:
                    return "relative";
                case 2:
                    return "absolute";
                case 3:
                    return "fixed";
                case 4:
                    return "sticky";
                case 5:
                    return "inherit";
                case 6:
                    return "initial";
                case 7:
                    return "unset";
            }

            // This is reached only for a code outside 0 to 7. Every instance declared in this
            // struct uses a code from 0 to 7.
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
        }
    }

    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, this.Keyword, attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, this.Keyword, attributes, writer);
    }

    public bool Equals(CssPosition other)
    {
        return this.value == other.value;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Because other is typed as IValueItem, this call binds to the object overload. That
        // overload returns true only when other is a boxed CssPosition with the same code.
        return this.Equals(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // The type test runs before the unboxing cast, so an object of any other type returns
        // false instead of throwing.
        return obj is CssPosition && this.Equals((CssPosition)obj);
    }

    public override int GetHashCode()
    {
        return this.value.GetHashCode();
    }

    public static bool operator ==(CssPosition left, CssPosition right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CssPosition left, CssPosition right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matching ignores case, so "ABSOLUTE" yields Absolute. Null, inherit, initial, unset and any
    /// other text return null.
    /// </summary>
    public static CssPosition? TryFromKeyword(string keyword)
    {
        if ("static".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Static;
        }

        if ("relative".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Relative;
        }

        if ("absolute".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Absolute;
        }

        if ("fixed".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Fixed;
        }

        if ("sticky".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Sticky;
        }

        return null;
    }
}
