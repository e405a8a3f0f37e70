/*
 * Represents a left offset value as a byte tag plus a length. Tag 0 is empty, tag 1 carries a
 * length, and tags 2 to 4 are keywords exposed as shared static instances. Only FromValue builds a
 * length-carrying item, and it rejects a unit of 0. Text maps the tag to a string, and both
 * Serialize overloads wrap that text in a tag named by the same lookup as PropertyName. Equality,
 * hashing and the operators all compare the tag and the length together.
 */
using System;
using System.IO;

internal struct LeftOffsetItem : IDescribable, ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<LeftOffsetItem>
{
    #region Fields

    public const string Name = "left";

    private readonly byte kind;
    private readonly CssLength2 length;

    public static readonly LeftOffsetItem Empty = new LeftOffsetItem((byte)0);
    public static readonly LeftOffsetItem Fixed = new LeftOffsetItem((byte)2);
    public static readonly LeftOffsetItem Dynamic = new LeftOffsetItem((byte)3);
    public static readonly LeftOffsetItem Wildcard = new LeftOffsetItem((byte)4);

    #endregion

    #region Constructors

    private LeftOffsetItem(byte kind)
    {
        this.kind = kind;
        // Empty and keyword items store Zero, so two items with the same tag compare equal.
        length = CssLength2.Zero;
    }

    private LeftOffsetItem(CssLength2 length)
    {
        kind = 1;
        this.length = length;
    }

    #endregion

    #region Properties

    public string PropertyName
    {
        get { return StringTable.Lookup(678464290); }
    }

    public bool HasContent
    {
        get { return false; }
    }

    public ValueKind2 Kind
    {
        get { return ValueKind2.Left; }
    }

    public bool IsEmpty
    {
        get { return kind == 0; }
    }

    public bool IsKeyword
    {
        get { return kind >= 2 && kind <= 4; }
    }

    public bool HasValue
    {
        get { return kind == 1; }
    }

    public CssLength2 Value
    {
        get
        {
            // Only tag 1 holds a meaningful length, so for empty and keyword items this throws
            // instead of returning Zero.
            if (HasValue)
                return length;
            throw new InvalidOperationException(StringTable.Lookup(678578207));
        }
    }

    public string Text
    {
        get
        {
            switch (kind)
            {
                case 0:
                    return StringTable.Lookup(678474246);
                case 1:
                    return length.ToString();
                case 2:
                    return StringTable.Lookup(678468093);
                case 3:
                    return StringTable.Lookup(678468047);
                case 4:
                    return StringTable.Lookup(678467897);
                // Not reached through the shown constructors, which only set tags 0 to 4.
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind));
            }
        }
    }

    #endregion

    #region Methods

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678464290), Text, state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678464290), Text, state, writer);
    }

    public bool Equals(LeftOffsetItem other)
    {
        return kind == other.kind && length == other.length;
    }

    /// <summary>
    /// Routes through Equals(object), so null or any node that is not a LeftOffsetItem compares
    /// unequal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        return obj is LeftOffsetItem && Equals((LeftOffsetItem)obj);
    }

    public override int GetHashCode()
    {
        // Multiplication binds before XOR, so tag 2 hashes as 794 XOR the length hash.
        return kind.GetHashCode() * 397 ^ length.GetHashCode();
    }

    public static bool operator ==(LeftOffsetItem left, LeftOffsetItem right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(LeftOffsetItem left, LeftOffsetItem right)
    {
        return !left.Equals(right);
    }

    public static LeftOffsetItem FromValue(CssLength2 value)
    {
        // A unit of 0 is refused, so no length item is ever built from such a value.
        if (value.GetUnit() == 0)
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678576163));
        return new LeftOffsetItem(value);
    }

    #endregion
}
