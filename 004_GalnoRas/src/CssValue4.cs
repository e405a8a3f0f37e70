/*
 * Holds exactly one CSS value: a free keyword, a length, or one of the fixed words inherit,
 * initial, unset and !important. Each constructor sets the kind together with the one payload that
 * kind uses, and ToString turns the stored kind back into CSS text.
 */
using System;
using System.ComponentModel;

internal sealed class CssValue4
{
    private readonly ValueKind kind;
    private readonly CssLength2 length;
    private readonly string keyword;

    internal CssValue4(string keyword)
    {
        kind = ValueKind.Keyword;
        length = CssLength2.aasc;
        this.keyword = keyword;
    }

    internal CssValue4(CssLength2 length)
    {
        kind = ValueKind.Length;
        this.length = length;
        keyword = null;
    }

    internal CssValue4(ValueKind contentType)
    {
        // Only kinds from Inherit to ImportantFlag get through here, so a Keyword or Length value
        // can only be built through the constructors that also supply its payload.
        if (contentType < ValueKind.Inherit || contentType > ValueKind.ImportantFlag) throw new ArgumentOutOfRangeException("contentType");
        kind = contentType;
        length = CssLength2.aasc;
        keyword = null;
    }

    public override string ToString()
    {
        switch (kind)
        {
            // Reached only when kind holds a byte outside the declared enum members.
            default: throw new InvalidEnumArgumentException("_state", (int) kind, kind.GetType());
            case ValueKind.Length: return length.ToString();
            case ValueKind.Inherit: return "inherit";
            case ValueKind.Initial: return "initial";
            case ValueKind.Unset: return "unset";
            case ValueKind.ImportantFlag: return "!important";
            // Returns the string exactly as given, so a null keyword yields null.
            case ValueKind.Keyword: return keyword;
        }
    }

    /// <summary>
    /// The range check in the ValueKind constructor depends on Inherit through ImportantFlag
    /// staying contiguous at the end of this list.
    /// </summary>
    internal enum ValueKind : byte
    {
        Keyword,
        Length,
        Inherit,
        Initial,
        Unset,
        ImportantFlag
    }
}
