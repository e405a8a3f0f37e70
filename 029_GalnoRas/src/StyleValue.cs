/*
 * Pairs one of four named style keywords with a UnitValue2 reference. Create matches a name
 * against four string table entries by ordinal comparison, stores its position 0 to 3 as the id,
 * and returns null for any other name. GetName and GetSignature map the id back, and IsKnownName
 * checks the same four names. Equality compares id and reference, and the operators handle null.
 */
#pragma warning disable 659

using System;

internal sealed class StyleValue : ComponentValueBase, IEquatable<StyleValue>
{
    /// <summary>
    /// Only 0 to 3 are valid; the private constructor is reached only through Create, which keeps
    /// it in that range.
    /// </summary>
    private readonly byte id;
    private readonly UnitValue2 reference;

    private StyleValue(byte id, UnitValue2 reference)
    {
        this.id = id;
        this.reference = reference;
    }

    public override string GetSignature()
    {
        // Every case fills the same format string with its keyword and the reference text; an id
        // outside 0 to 3 throws.
        switch (id)
        {
            case 0:
                return string.Format(StringTable.Lookup(678588527), StringTable.Lookup(678588536), reference.ToString());
            case 1:
                return string.Format(StringTable.Lookup(678588527), StringTable.Lookup(678588488), reference.ToString());
            case 2:
                return string.Format(StringTable.Lookup(678588527), StringTable.Lookup(678588499), reference.ToString());
            case 3:
                return string.Format(StringTable.Lookup(678588527), StringTable.Lookup(678590369), reference.ToString());
            default:
                throw new InvalidOperationException();
        }
    }

    public string GetName()
    {
        switch (id)
        {
            case 0:
                return StringTable.Lookup(678588536);
            case 1:
                return StringTable.Lookup(678588488);
            case 2:
                return StringTable.Lookup(678588499);
            case 3:
                return StringTable.Lookup(678590369);
            default:
                throw new InvalidOperationException();
        }
    }

    public UnitValue2 GetPayload()
    {
        return reference;
    }

    public bool Equals(StyleValue other)
    {
        // Resolves to the private static overload below rather than object.Equals, because both
        // arguments are typed StyleValue.
        return Equals(this, other);
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        return other is StyleValue && Equals((StyleValue)other);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Spreads the id by 397 before the XOR with the reference hash, so id 2 contributes
            // 794; unchecked keeps any overflow from throwing.
            return (id * 397) ^ reference.GetHashCode();
        }
    }

    public static bool operator ==(StyleValue left, StyleValue right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(StyleValue left, StyleValue right)
    {
        return !Equals(left, right);
    }

    private static bool Equals(StyleValue left, StyleValue right)
    {
        // The reference check first makes two nulls equal; a single null then compares unequal, so
        // the field access below never sees null.
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (ReferenceEquals(right, null) || ReferenceEquals(left, null))
        {
            return false;
        }
        return left.id == right.id && left.reference == right.reference;
    }

    public static bool IsKnownName(string id)
    {
        return string.Equals(StringTable.Lookup(678588536), id, StringComparison.Ordinal) ||
               string.Equals(StringTable.Lookup(678588488), id, StringComparison.Ordinal) ||
               string.Equals(StringTable.Lookup(678588499), id, StringComparison.Ordinal) ||
               string.Equals(StringTable.Lookup(678590369), id, StringComparison.Ordinal);
    }

    public static StyleValue Create(string id, UnitValue2 reference)
    {
        if (string.Equals(StringTable.Lookup(678588536), id, StringComparison.Ordinal))
        {
            return new StyleValue(0, reference);
        }

        if (string.Equals(StringTable.Lookup(678588488), id, StringComparison.Ordinal))
        {
            return new StyleValue(1, reference);
        }

        if (string.Equals(StringTable.Lookup(678588499), id, StringComparison.Ordinal))
        {
            return new StyleValue(2, reference);
        }

        if (string.Equals(StringTable.Lookup(678590369), id, StringComparison.Ordinal))
        {
            return new StyleValue(3, reference);
        }

        // Ordinal comparison is case-sensitive, so a keyword written in different case falls
        // through to null.
        return null;
    }
}
