/*
 * Represents a max-height value as a one-byte selector plus a length, with a fixed instance for
 * each keyword and a length instance made through FromValue. The selector drives the Is/Has
 * queries, ToValue's text, both Serialize overloads and equality.
 */
using System;
using System.IO;

internal readonly struct MaxHeight : IDescribable, ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<MaxHeight>
{
    public const string Name = "max-height";

    /// <summary>
    /// Selector values: 0 is the none case, 1 means length holds the value, and 2 to 4 are the
    /// three keyword instances.
    /// </summary>
    private readonly byte selector;
    private readonly CssLength2 length;

    /// <summary>
    /// Keyword instances store a zero length, so equality and hashing still compare the same fields
    /// for every instance.
    /// </summary>
    private MaxHeight(byte selector)
    {
        this.selector = selector;
        length = CssLength2.Zero;
    }

    private MaxHeight(CssLength2 length)
    {
        selector = 1;
        this.length = length;
    }

    public static readonly MaxHeight None = new MaxHeight((byte)0);
    public static readonly MaxHeight Auto = new MaxHeight((byte)2);
    public static readonly MaxHeight MinContent = new MaxHeight((byte)3);
    public static readonly MaxHeight FitContent = new MaxHeight((byte)4);

    public string CssName()
    {
        return StringTable.Lookup(678502535);
    }

    public bool HasContent()
    {
        return false;
    }

    public ValueKind2 GetValueKind()
    {
        return ValueKind2.Length;
    }

    public bool IsNone()
    {
        return selector == 0;
    }

    /// <summary>
    /// True for selectors 2 through 4, that is, only for the Auto, MinContent and FitContent
    /// instances.
    /// </summary>
    public bool IsKeyword()
    {
        return selector >= 2 && selector <= 4;
    }

    public bool HasValue()
    {
        return selector == 1;
    }

    /// <summary>
    /// Only a selector-1 instance has a usable length. The others throw rather than return the
    /// stored zero.
    /// </summary>
    public CssLength2 ToLength()
    {
        if (HasValue())
        {
            return length;
        }
        else
        {
            throw new InvalidOperationException(StringTable.Lookup(678578207));
        }
    }

    public string ToValue()
    {
        switch (selector)
        {
            case 0:
                return StringTable.Lookup(678501645);
            case 1:
                return length.ToString();
            case 2:
                return StringTable.Lookup(678468093);
            case 3:
                return StringTable.Lookup(678468047);
            case 4:
                return StringTable.Lookup(678467897);
            default:
                // This is reached only by a selector outside 0..4, which the constructors shown
                // never produce.
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), selector));
        }
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678502535), ToValue(), state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678502535), ToValue(), state, writer);
    }

    public bool Equals(MaxHeight other)
    {
        // Compares both fields, so two length instances are equal only when their lengths are
        // equal under CssLength2's == operator.
        return selector == other.selector && length == other.length;
    }

    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Boxes the argument and defers to Equals(object), so only a MaxHeight can compare equal.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        return obj is MaxHeight && Equals((MaxHeight)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Mixes the selector with the multiplier 397 and XORs in the length's hash. unchecked
            // lets the product wrap instead of throwing.
            return (selector.GetHashCode() * 397) ^ length.GetHashCode();
        }
    }

    public static bool operator ==(MaxHeight a, MaxHeight b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(MaxHeight a, MaxHeight b)
    {
        return !a.Equals(b);
    }

    public static MaxHeight FromValue(CssLength2 value)
    {
        // A length whose unit kind is None is rejected, so every value-holding instance carries a
        // unit.
        if (value.GetUnitKind() == LengthUnitKind.None)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678576184));
        }
        return new MaxHeight(value);
    }
}
