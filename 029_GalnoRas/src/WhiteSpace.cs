/*
 * Encodes a white-space value as one byte: 0 to 4 are Normal, NoWrap, Pre, PreWrap and PreLine,
 * and 5 to 7 are the global Initial, Inherit and Unset keywords. KeywordString maps each code to
 * its text, and Serialize wraps that text in a tag named by ComponentName's string. TryFromKeyword
 * parses text back into a value. Equality and hashing use only the byte.
 */
using System;

internal struct WhiteSpace
    : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<WhiteSpace>
{
    public const string Name = "white-space";

    /// <summary>
    /// default(WhiteSpace) has value 0 and therefore equals Normal.
    /// </summary>
    private readonly byte _value;

    private WhiteSpace(byte value) => _value = value;

    public static readonly WhiteSpace Normal = new WhiteSpace(0);
    public static readonly WhiteSpace NoWrap = new WhiteSpace(1);
    public static readonly WhiteSpace Pre = new WhiteSpace(2);
    public static readonly WhiteSpace PreWrap = new WhiteSpace(3);
    public static readonly WhiteSpace PreLine = new WhiteSpace(4);
    public static readonly WhiteSpace Initial = new WhiteSpace(5);
    public static readonly WhiteSpace Inherit = new WhiteSpace(6);
    public static readonly WhiteSpace Unset = new WhiteSpace(7);

    public string ComponentName()
    {
        return StringTable.Lookup(678575266);
    }

    public bool HasContent()
    {
        return true;
    }

    public ValueKind2 SerializationFlags()
    {
        return ValueKind2.Keyword;
    }

    public bool IsKindOnly()
    {
        // True only for Normal, the code-0 value.
        return _value == 0;
    }

    public bool IsKeyword()
    {
        // Codes 5 to 7 use the same lookup entries as BorderStyle's keyword states.
        return _value >= 5 && _value <= 7;
    }

    public string KeywordString()
    {
        switch (_value)
        {
            case 0: return StringTable.Lookup(678474472);
            case 1: return StringTable.Lookup(678580396);
            case 2: return StringTable.Lookup(678447836);
            case 3: return StringTable.Lookup(678580415);
            case 4: return StringTable.Lookup(678580360);
            case 5: return StringTable.Lookup(678468093);
            case 6: return StringTable.Lookup(678468047);
            case 7: return StringTable.Lookup(678467897);
            default: throw new InvalidOperationException(
                string.Format(StringTable.Lookup(678560055),
                _value));
        }
    }

    public string Serialize(LayoutState o)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678575266), KeywordString(), o);
    }

    public void Serialize(LayoutState o, System.IO.TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678575266), KeywordString(), o, writer);
    }

    public bool Equals(WhiteSpace other)
    {
        return _value == other._value;
    }

    /// <summary>
    /// The ITextNode argument binds to Equals(object), so a boxed WhiteSpace compares by value and
    /// any other node gives false.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other) => Equals(other);

    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj))
        {
            return false;
        }

        return obj is WhiteSpace && Equals((WhiteSpace)obj);
    }

    public override int GetHashCode() => _value.GetHashCode();

    public static bool operator ==(WhiteSpace a, WhiteSpace b) => a.Equals(b);

    public static bool operator !=(WhiteSpace a, WhiteSpace b) => !a.Equals(b);

    /// <summary>
    /// Matching ignores case and covers only codes 0 to 4; the global keywords and any unknown or
    /// null text give null.
    /// </summary>
    public static WhiteSpace? TryFromKeyword(string keyword)
    {
        if (StringTable.Lookup(678474472).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Normal;
        }

        if (StringTable.Lookup(678580396).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return NoWrap;
        }

        if (StringTable.Lookup(678447836).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Pre;
        }

        if (StringTable.Lookup(678580415).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return PreWrap;
        }

        if (StringTable.Lookup(678580360).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return PreLine;
        }

        return default(WhiteSpace?);
    }
}
