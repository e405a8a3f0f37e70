/*
 * Represents the CSS hyphens property as one of six keywords held in a single byte: manual, none
 * and auto, plus the CSS-wide keywords inherit, initial and unset. Instances come from the static
 * fields, or from default, which equals Manual. Text is parsed through TryFromKeyword, and
 * GetKeyword turns the byte back into text, which ToCssString and WriteCss pass to HtmlSerializer
 * with the property name. Equality and hashing depend only on the byte.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct HyphensValue : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<HyphensValue>
{
    public const string Name = "hyphens";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    private HyphensValue(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue Manual = new HyphensValue(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue None = new HyphensValue(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue Auto = new HyphensValue(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue Inherit = new HyphensValue(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue Initial = new HyphensValue(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue Unset = new HyphensValue(5);

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return true;
    }

    public CssValueKind GetValueKind()
    {
        return CssValueKind.Keyword;
    }

    public bool IsDefault()
    {
        // Byte 0 is Manual, so manual counts as the default, and an uninitialized
        // default(HyphensValue) also reports true.
        return value == 0;
    }

    public bool IsCssWideKeyword()
    {
        // Codes 3 to 5 are inherit, initial and unset. Codes 0 to 2 are the property's own
        // keywords.
        if (value < 3)
        {
            return false;
        }
        return value <= 5;
    }

    public string GetKeyword()
    {
        switch (value)
        {
            case 0:
                return "manual";
            case 1:
                return "none";
            case 2:
                return "auto";
            case 3:
                return "inherit";
            case 4:
                return "initial";
            case 5:
                return "unset";
        }
        // Only reached for a byte outside 0 to 5, which none of the static fields hold.
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
    }

    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, GetKeyword(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter textWriter)
    {
        HtmlSerializer.WriteCssDeclaration(Name, GetKeyword(), attributes, textWriter);
    }

    public bool Equals(HyphensValue other)
    {
        return value == other.value;
    }

    bool System.IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Boxing into object routes the call through Equals(object), so an item of another type
        // compares unequal instead of failing a cast.
        return Equals((object)other);
    }

    public override bool Equals(object other)
    {
        if (Validator.IsNull(other))
        {
            return false;
        }
        // Any other IValueItem type, or a boxed value of another struct, returns false.
        if (!(other is HyphensValue))
        {
            return false;
        }
        return Equals((HyphensValue)other);
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static bool operator ==(HyphensValue left, HyphensValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(HyphensValue left, HyphensValue right)
    {
        return !left.Equals(right);
    }

    public static System.Nullable<HyphensValue> TryFromKeyword(string keyword)
    {
        // Matching ignores case, so "AUTO" gives Auto. Inherit, initial and unset are not parsed
        // here; they return null like unknown text.
        if ("manual".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Manual;
        }
        if ("none".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }
        if ("auto".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Auto;
        }
        return null;
    }
}
