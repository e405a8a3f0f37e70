/*
 * Represents a five-valued text keyword stored as a byte: Normal, SmallCaps, AllSmallCaps,
 * PetiteCaps and AllPetiteCaps. Value maps the byte to keyword text, and TryFromKeyword maps text
 * back through the same StringTable ids. Both Serialize overloads pass the looked-up property name
 * and Value to MarkupWriter, one returning a string and one writing to a TextWriter. Equality and
 * hashing use only the byte.
 */
using System;
using System.IO;

internal struct FontVariant : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<FontVariant>
{
    public const string Name = "font-variant";

    private readonly byte _value;

    private FontVariant(byte value)
    {
        _value = value;
    }

    public static readonly FontVariant Normal = new FontVariant(0);
    public static readonly FontVariant SmallCaps = new FontVariant(1);
    public static readonly FontVariant AllSmallCaps = new FontVariant(2);
    public static readonly FontVariant PetiteCaps = new FontVariant(3);
    public static readonly FontVariant AllPetiteCaps = new FontVariant(4);

    public string PropertyName
    {
        get { return StringTable.Lookup(678575978); }
    }

    /// <summary>
    /// Always true, since every variant, Normal included, has a keyword to emit.
    /// </summary>
    public bool HasContent
    {
        get { return true; }
    }

    public ValueKind2 Kind
    {
        get { return ValueKind2.Keyword; }
    }

    public string Value
    {
        get
        {
            switch (_value)
            {
                case 0:
                    return StringTable.Lookup(678474472);
                case 1:
                    return StringTable.Lookup(678583200);
                case 2:
                    return StringTable.Lookup(678468093);
                case 3:
                    return StringTable.Lookup(678468047);
                case 4:
                    return StringTable.Lookup(678467897);
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), _value));
            }
        }
    }

    public bool IsNormal
    {
        get { return _value == 0; }
    }

    /// <summary>
    /// True for bytes 2 to 4, that is AllSmallCaps, PetiteCaps and AllPetiteCaps. Normal and
    /// SmallCaps are excluded.
    /// </summary>
    public bool IsExtended
    {
        get { return _value >= 2 && _value <= 4; }
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678575978), Value, state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678575978), Value, state, writer);
    }

    public bool Equals(FontVariant other)
    {
        return _value == other._value;
    }

    /// <summary>
    /// Boxes the argument and goes through Equals(object), so only another FontVariant can be
    /// equal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj))
        {
            return false;
        }
        return obj is FontVariant && Equals((FontVariant)obj);
    }

    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    public static bool operator ==(FontVariant left, FontVariant right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(FontVariant left, FontVariant right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Returns null for blank or unrecognized input.
    /// </summary>
    public static FontVariant? TryFromKeyword(string keyword)
    {
        if (TextFlow.IsNullOrWhiteSpace(keyword))
        {
            return null;
        }
        // The input is lowercased invariantly and trimmed, then compared exactly with ==. A table
        // string would therefore have to be lowercase to ever match.
        string value = keyword.ToLowerInvariant().Trim();
        if (value == StringTable.Lookup(678474472))
        {
            return Normal;
        }
        if (value == StringTable.Lookup(678583200))
        {
            return SmallCaps;
        }
        if (value == StringTable.Lookup(678468093))
        {
            return AllSmallCaps;
        }
        if (value == StringTable.Lookup(678468047))
        {
            return PetiteCaps;
        }
        if (value == StringTable.Lookup(678467897))
        {
            return AllPetiteCaps;
        }
        return null;
    }
}
