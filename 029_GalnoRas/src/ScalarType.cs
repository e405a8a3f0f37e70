/*
 * A small value type for six scalar kinds, stored as a byte from 0 to 5 and exposed through static
 * instances. Each value maps to a looked-up keyword, which Serialize writes inside a tag named by
 * TypeName. Equality and hashing compare only the byte, and TryFromKeyword parses back just the
 * first three kinds.
 */
using System;
using System.IO;

internal struct ScalarType : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ScalarType>
{
    public const string Name = "float";

    private readonly byte value;

    private ScalarType(byte value)
    {
        this.value = value;
    }

    public static readonly ScalarType Single = new ScalarType(0);
    public static readonly ScalarType Double = new ScalarType(1);
    public static readonly ScalarType Decimal = new ScalarType(2);
    public static readonly ScalarType Integer = new ScalarType(3);
    public static readonly ScalarType Long = new ScalarType(4);
    public static readonly ScalarType Boolean = new ScalarType(5);

    public string TypeName
    {
        get { return StringTable.Lookup(678575681); }
    }

    public bool HasContent
    {
        get { return false; }
    }

    public ValueKind2 Kind
    {
        get { return ValueKind2.Keyword; }
    }

    /// <summary>
    /// A default struct holds byte 0, so default(ScalarType) equals Single.
    /// </summary>
    public bool IsDefault
    {
        get { return value == 0; }
    }

    /// <summary>
    /// Values 3 to 5 (Integer, Long, Boolean) are reserved, and TryFromKeyword never returns them.
    /// </summary>
    public bool IsReserved
    {
        get { return value >= 3 && value <= 5; }
    }

    public string Keyword
    {
        get
        {
            switch (value)
            {
                case 0:
                    return StringTable.Lookup(678501645);
                case 1:
                    return StringTable.Lookup(678464290);
                case 2:
                    return StringTable.Lookup(678464462);
                case 3:
                    return StringTable.Lookup(678468093);
                case 4:
                    return StringTable.Lookup(678468047);
                case 5:
                    return StringTable.Lookup(678467897);
                // Not reached by the six static instances, since each holds a byte from 0 to 5.
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), value));
            }
        }
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678575681), Keyword, state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678575681), Keyword, state, writer);
    }

    public bool Equals(ScalarType other)
    {
        return value == other.value;
    }

    /// <summary>
    /// Goes through object Equals, so any ITextNode that is not a ScalarType compares unequal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is ScalarType && Equals((ScalarType)obj);
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static bool operator ==(ScalarType left, ScalarType right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(ScalarType left, ScalarType right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Keywords match ignoring case. Reserved keywords and unknown text, including null, give null
    /// rather than throwing.
    /// </summary>
    public static ScalarType? TryFromKeyword(string keyword)
    {
        if (StringTable.Lookup(678501645).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Single;
        }
        if (StringTable.Lookup(678464290).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Double;
        }
        if (StringTable.Lookup(678464462).Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Decimal;
        }
        return null;
    }
}
