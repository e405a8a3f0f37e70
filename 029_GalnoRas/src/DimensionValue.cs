/*
 * Holds the value of the "right" property as a small tagged union: a byte kind plus a CssLength2
 * that only kind 1 uses. The shared instances Empty, Auto, Inherit and Initial cover kinds 0, 2, 3
 * and 4, and FromLength is the only way to build a length (kind 1). GetValueText turns the kind
 * into text, and both Serialize overloads wrap that text in a "right" tag through MarkupWriter.
 */
using System;

internal readonly struct DimensionValue : IDescribable, ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<DimensionValue>
{
    public const string Name = "right";

    private readonly byte kind;

    private readonly CssLength2 length;

    /// <summary>
    /// Keyword kinds store CssLength2.Zero, so two values of the same keyword kind always have
    /// equal lengths and compare equal.
    /// </summary>
    private DimensionValue(byte sort)
    {
        kind = sort;
        length = CssLength2.Zero;
    }

    private DimensionValue(CssLength2 unit)
    {
        kind = 1;
        length = unit;
    }

    public static readonly DimensionValue Empty = new DimensionValue(0);

    public static readonly DimensionValue Auto = new DimensionValue(2);

    public static readonly DimensionValue Inherit = new DimensionValue(3);

    public static readonly DimensionValue Initial = new DimensionValue(4);

    public string GetName() => "right";

    public bool HasContent() => false;

    public ValueKind2 Category() => ValueKind2.Dimension;

    public bool IsEmpty() => kind == 0;

    /// <summary>
    /// True for kinds 2, 3 and 4, which are Auto, Inherit and Initial.
    /// </summary>
    public bool IsKeyword() => kind == 2 || (kind <= 4 && kind >= 2);

    public bool IsLength() => kind == 1;

    /// <summary>
    /// Throws for every kind other than 1, so call IsLength first.
    /// </summary>
    public CssLength2 GetLength()
    {
        if (IsLength())
        {
            return length;
        }

        throw new InvalidOperationException("Value is not a length.");
    }

    /// <summary>
    /// The shown factories create only kinds 0 to 4, so the throwing branch is reached only if the
    /// private byte constructor receives another value.
    /// </summary>
    public string GetValueText()
    {
        return kind switch
        {
            0 => "auto",
            1 => length.ToString(),
            2 => StringTable.Lookup(678468093),
            3 => StringTable.Lookup(678468047),
            4 => StringTable.Lookup(678467897),
            _ => throw new InvalidOperationException(string.Format("Unrecognised sort: {0}", kind)),
        };
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag("right", GetValueText(), state);
    }

    public void Serialize(LayoutState style, System.IO.TextWriter output)
    {
        MarkupWriter.WriteTag("right", GetValueText(), style, output);
    }

    public bool Equals(DimensionValue other)
    {
        // Both fields must match, for example two FromLength results built from equal CssLength2
        // values.
        if (kind == other.kind)
        {
            return length == other.length;
        }

        return false;
    }

    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return Equals(other);
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }

        if (!(other is DimensionValue value))
        {
            return false;
        }

        return Equals(value);
    }

    public override int GetHashCode()
    {
        // Multiplying the kind by 397 before the XOR spreads keyword kinds apart, because their
        // lengths are all the same Zero.
        return (kind.GetHashCode() * 397) ^ length.GetHashCode();
    }

    public static bool operator ==(DimensionValue left, DimensionValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(DimensionValue left, DimensionValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Rejects a CssLength2 whose unit is None, so a length value always has a unit.
    /// </summary>
    public static DimensionValue FromLength(CssLength2 unit)
    {
        if (unit.GetUnit() == CssLength2.Unit.None)
        {
            throw new ArgumentOutOfRangeException("Value cannot be zero.");
        }

        return new DimensionValue(unit);
    }
}
