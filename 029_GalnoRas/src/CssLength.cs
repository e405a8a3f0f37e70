/*
 * Compact resolution value that holds either an unsigned integer or a float, plus a unit, overlaid
 * in one four-byte slot, with value equality and text formatting.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Pack = 4, CharSet = CharSet.Unicode)]
internal partial struct CssLength : IEquatable<CssLength>, IIdentifier, IEquatable<IIdentifier>
{
    /// <summary>
    /// The low bits hold the Unit; the float constructor also sets bit 128, e.g. Unit.Dpi with 2.5f
    /// gives 128 | 1 = 129.
    /// </summary>
    [FieldOffset(0)]
    private readonly byte _flags;

    /// <summary>
    /// _integerValue and _floatValue share offset 4, so writing one overwrites the bits of the
    /// other.
    /// </summary>
    [FieldOffset(4)]
    private readonly uint _integerValue;

    [FieldOffset(4)]
    private readonly float _floatValue;

    private CssLength(Unit unit, uint value)
    {
        byte unitValue = (byte)unit;
        _flags = unitValue;
        _floatValue = 0f;
        _integerValue = value;
    }

    /// <summary>
    /// The integer is zeroed before the float is stored, because the later write is the one whose
    /// bits survive in the shared slot.
    /// </summary>
    private CssLength(Unit unit, float value)
    {
        byte unitValue = (byte)unit;
        _flags = (byte)(128 | unitValue);
        _integerValue = 0u;
        _floatValue = value;
    }

    public static readonly CssLength Zero = new CssLength(Unit.None, 0u);

    public override string ToString()
    {
        if (!IsValid())
        {
            throw new InvalidOperationException(StringTable.Lookup(678487485));
        }

        string text;

        if (IsInteger())
        {
            uint integerValue = GetIntegerValue();
            text = integerValue.ToString();
        }
        else
        {
            // Invariant culture keeps the decimal separator a period whatever the thread locale
            // is.
            text = GetFloatValue().ToString(CultureInfo.InvariantCulture);
        }

        text += GetUnitSuffix(this.GetUnit());

        return text;
    }

    /// <summary>
    /// Because of the overlay, the integer comparison already checks the raw bits of a float value,
    /// so both must match.
    /// </summary>
    public bool Equals(CssLength other)
    {
        if (_flags == other._flags && _integerValue == other._integerValue)
        {
            return _floatValue.Equals(other._floatValue);
        }

        return false;
    }

    public bool Equals(IIdentifier other)
    {
        if (other == null)
        {
            return false;
        }

        return other is CssLength && Equals((CssLength)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        return obj is CssLength && Equals((CssLength)obj);
    }

    public static bool operator ==(CssLength first, CssLength second)
    {
        return first.Equals(second);
    }

    public static bool operator !=(CssLength first, CssLength second)
    {
        return !first.Equals(second);
    }

    public override int GetHashCode()
    {
        return _flags.GetHashCode() * 397 ^ _floatValue.GetHashCode();
    }

    internal enum Unit : byte
    {
        None = 0,
        Dpi = 1,
        Dpcm = 2,
        Dppx = 3,
    }
}
