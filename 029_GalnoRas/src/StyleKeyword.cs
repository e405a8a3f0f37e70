/*
 * Value type that wraps one byte for four named keywords: 0 Invalid, 1 Unknown, 2 Bool and 3
 * Keyword. GetName and ParseKeyword map between the byte and the name. Parsing trims the input and
 * ignores case. Equality, the operators and hashing compare the byte alone. Only the private
 * constructor sets the byte, so the four static fields and default(StyleKeyword) are the only
 * values, and the default equals KeywordZero.
 */
using System;
using System.IO;

internal struct StyleKeyword : ICssNode, IEquatable<ICssNode>, IEquatable<StyleKeyword>
{
    private readonly byte value;

    private StyleKeyword(byte value)
    {
        this.value = value;
    }

    public static readonly StyleKeyword KeywordZero = new StyleKeyword(0);
    public static readonly StyleKeyword KeywordOne = new StyleKeyword(1);
    public static readonly StyleKeyword KeywordTwo = new StyleKeyword(2);
    public static readonly StyleKeyword KeywordThree = new StyleKeyword(3);

    /// <summary>
    /// Every value returns the same string-table entry, whatever its byte.
    /// </summary>
    public string ToCss() { return StringTable.Lookup(678606416); }

    public string GetName()
    {
        switch (this.value)
        {
            case 0:
                return "Invalid";
            case 1:
                return "Unknown";
            case 2:
                return "Bool";
            case 3:
                return "Keyword";
            default:
                throw new InvalidOperationException(string.Format("unknown box={0}", this.value));
        }
    }

    public void WriteCss(RenderSettings settings, TextWriter writer)
    {
        CssWriterHelper.Write(this, settings, writer);
    }

    /// <summary>
    /// The conversion exposes the raw byte; for example, (byte)KeywordThree is 3.
    /// </summary>
    public static explicit operator byte(StyleKeyword value)
    {
        return value.value;
    }

    public bool Equals(StyleKeyword other)
    {
        return this.value == other.value;
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // Only a boxed StyleKeyword can be equal; any other object, and null, give false.
        return obj is StyleKeyword && Equals((StyleKeyword)obj);
    }
    bool IEquatable<ICssNode>.Equals(ICssNode other)
    {
        // An ICssNode counts as equal only if it is a boxed StyleKeyword with the same byte.
        return other is StyleKeyword && Equals((StyleKeyword)other);
    }
    public override int GetHashCode()
    {
        return this.value.GetHashCode();
    }
    public static bool operator ==(StyleKeyword left, StyleKeyword right)
    {
        return left.Equals(right);
    }
    public static bool operator !=(StyleKeyword left, StyleKeyword right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// For example, "  bool " is trimmed and matches Bool, giving KeywordTwo. Null, empty and
    /// unmatched names all give null rather than throwing.
    /// </summary>
    public static StyleKeyword? ParseKeyword(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        string name2 = name.Trim();
        if ("Invalid".Equals(name2, StringComparison.OrdinalIgnoreCase))
        {
            return KeywordZero;
        }
        if ("Unknown".Equals(name2, StringComparison.OrdinalIgnoreCase))
        {
            return KeywordOne;
        }
        if ("Bool".Equals(name2, StringComparison.OrdinalIgnoreCase))
        {
            return KeywordTwo;
        }
        if ("Keyword".Equals(name2, StringComparison.OrdinalIgnoreCase))
        {
            return KeywordThree;
        }

        return null;
    }
}
