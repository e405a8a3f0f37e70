/*
 * Wraps a byte code for one of five named units, exposed as Variant1 to Variant5 with codes 1 to
 * 5. ToName and TryParse use the same five StringTable lookups in the same order. Equality, the
 * operators and the hash compare only the byte.
 */
using System;

internal struct MeasureUnit : IEquatable<MeasureUnit>
{
    /// <summary>
    /// A default MeasureUnit holds 0, which no variant uses.
    /// </summary>
    private readonly byte value;

    private MeasureUnit(byte value)
    {
        this.value = value;
    }

    public static readonly MeasureUnit Variant1 = new MeasureUnit(1);

    public static readonly MeasureUnit Variant2 = new MeasureUnit(2);

    public static readonly MeasureUnit Variant3 = new MeasureUnit(3);

    public static readonly MeasureUnit Variant4 = new MeasureUnit(4);

    public static readonly MeasureUnit Variant5 = new MeasureUnit(5);

    public string ToName()
    {
        switch (this.value)
        {
            case 1:
                return StringTable.Lookup(678577292);

            case 2:
                return StringTable.Lookup(678577310);

            case 3:
                return StringTable.Lookup(678581258);

            case 4:
                return StringTable.Lookup(678581255);

            case 5:
                return StringTable.Lookup(678474246);

            default:
                // Reached only by default(MeasureUnit), whose code is 0, because the private
                // constructor is only ever called with 1 to 5.
                throw new InvalidOperationException(StringTable.Lookup(678581266));
        }
    }

    public bool Equals(MeasureUnit other)
    {
        return this.value == other.value;
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }

        return other is MeasureUnit && this.Equals((MeasureUnit)other);
    }

    public override int GetHashCode()
    {
        return this.value.GetHashCode();
    }

    public static bool operator ==(MeasureUnit value1, MeasureUnit value2)
    {
        return value1.value == value2.value;
    }

    public static bool operator !=(MeasureUnit value1, MeasureUnit value2)
    {
        return value1.value != value2.value;
    }

    public static bool TryParse(string name, bool ignoreCase, out MeasureUnit value)
    {
        // The comparison is ordinal and can ignore case. Names are tried in order from 1 to 5, and
        // the first match wins.
        var comparison = (ignoreCase) ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        if (string.Equals(StringTable.Lookup(678577292), name, comparison))
        {
            value = Variant1;
            return true;
        }

        if (string.Equals(StringTable.Lookup(678577310), name, comparison))
        {
            value = Variant2;
            return true;
        }

        if (string.Equals(StringTable.Lookup(678581258), name, comparison))
        {
            value = Variant3;
            return true;
        }

        if (string.Equals(StringTable.Lookup(678581255), name, comparison))
        {
            value = Variant4;
            return true;
        }

        if (string.Equals(StringTable.Lookup(678474246), name, comparison))
        {
            value = Variant5;
            return true;
        }

        // On failure, value is set to Variant1 rather than a default, so callers must check the
        // return value.
        value = Variant1;
        return false;
    }
}
