using System;
using System.Numerics;
using System.Text;

/// <summary>
/// An arbitrary-size integer (immutable); every operation returns a new number.
/// </summary>
internal sealed class BigNumber : IComparable<BigNumber>
{
    internal static readonly BigNumber Zero = new BigNumber(BigInteger.Zero);
    internal static readonly BigNumber One = new BigNumber(BigInteger.One);

    private readonly BigInteger value;

    private BigNumber(BigInteger value)
    {
        this.value = value;
    }

    internal BigNumber Add(BigNumber other) { return new BigNumber(value + other.value); }

    internal BigNumber Subtract(BigNumber other) { return new BigNumber(value - other.value); }

    internal BigNumber Multiply(BigNumber other) { return new BigNumber(value * other.value); }

    /// <summary>
    /// The quotient, truncated toward zero.
    /// </summary>
    internal BigNumber Divide(BigNumber other) { return new BigNumber(BigInteger.Divide(value, other.value)); }

    internal BigNumber Negate() { return new BigNumber(-value); }

    internal BigNumber ShiftLeft(int bits) { return new BigNumber(value << bits); }

    internal BigNumber ShiftRight(int bits) { return new BigNumber(value >> bits); }

    /// <summary>
    /// -1, 0 or 1 as the number is negative, zero or positive.
    /// </summary>
    internal int SignValue() { return value.Sign; }

    internal int GetSign() { return value.Sign; }

    internal int GetSignum() { return value.Sign; }

    internal int Sign() { return value.Sign; }

    internal int Signum() { return value.Sign; }

    /// <summary>
    /// The number of bits of the value without its sign; a negative value counts the bits of its complement.
    /// </summary>
    internal int BitLength()
    {
        BigInteger magnitude = value.Sign < 0 ? -value - 1 : value;
        int bits = 0;
        while (!magnitude.IsZero)
        {
            magnitude >>= 1;
            bits++;
        }
        return bits;
    }

    internal int GetBitLength() { return BitLength(); }

    /// <summary>
    /// The low 32 bits, as a two's-complement int.
    /// </summary>
    internal int IntValue() { return unchecked((int)(uint)(value & uint.MaxValue)); }

    /// <summary>
    /// The low 64 bits, as a two's-complement long.
    /// </summary>
    internal long LongValue() { return unchecked((long)(ulong)(value & ulong.MaxValue)); }

    public int CompareTo(BigNumber other) { return value.CompareTo(other.value); }

    public override bool Equals(object obj)
    {
        BigNumber other = obj as BigNumber;
        return other != null && value.Equals(other.value);
    }

    public override int GetHashCode() { return value.GetHashCode(); }

    public override string ToString() { return value.ToString(); }

    /// <summary>
    /// The digits in the given radix (2 to 36), lower-case letters above 9, a leading '-' when negative.
    /// </summary>
    internal string ToString(int radix)
    {
        if (radix == 10)
            return value.ToString();
        if (value.IsZero)
            return "0";
        BigInteger rest = BigInteger.Abs(value);
        StringBuilder digits = new StringBuilder();
        while (!rest.IsZero)
        {
            int digit = (int)(rest % radix);
            digits.Insert(0, (char)(digit < 10 ? '0' + digit : 'a' + digit - 10));
            rest /= radix;
        }
        if (value.Sign < 0)
            digits.Insert(0, '-');
        return digits.ToString();
    }
}
