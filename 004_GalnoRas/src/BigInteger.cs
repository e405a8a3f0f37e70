/*
 * Holds a non-negative arbitrary-precision integer as an array of 32-bit words, least significant
 * word first, with length counting the words in use. Constructors fill the words from big-endian
 * bytes, from a word array given most significant word first, or from machine integers. Most of
 * them then call rbc on the new value. Operators deal with zero and trivial operands themselves
 * and hand the real arithmetic and comparison to BigIntegerOps, whose ComparisonResult also
 * decides equality and ordering. Subtraction that would go below zero, and division or
 * multiplication by a negative int, throw ArithmeticException. Implicit conversions from negative
 * int or long throw ArgumentOutOfRangeException.
 */
using System.Collections.Generic;
using System;

[MetadataAttribute("This class is mapped to java.math.BigInteger and the mapping works fine in Java.")]
internal sealed partial class BigInteger
{
    /// <summary>
    /// Word i carries weight 2^(32*i); the array may be longer than length, and words at or above
    /// length are ignored by GetHashCode.
    /// </summary>
    private uint[] data;
    internal static readonly uint[] reservedTable;
    /// <summary>
    /// The initializer of 1 is what gives the single-word uint constructor its length, since that
    /// constructor never sets it.
    /// </summary>
    private uint length = 1u;

    /// <summary>
    /// Allocates 20 zero words and counts all 20 as used.
    /// </summary>
    internal BigInteger()
    {
        data = new uint[20];
        length = 20u;
    }

    internal BigInteger(ComparisonResult sign, uint len)
    {
        // The sign argument is not read; callers get len zero words, all counted as used.
        data = new uint[(int)len];
        length = len;
    }

    internal BigInteger(BigInteger other)
    {
        data = new uint[other.data.Length];
        other.data.CopyTo(data, 0);
        length = other.length;
    }

    /// <summary>
    /// Only the first other.length words are copied into a len-word array, so len must be at least
    /// other.length or indexing fails; length stays at other.length.
    /// </summary>
    internal BigInteger(BigInteger other, uint len)
    {
        data = new uint[(int)len];
        for (uint i = 0u; i < other.length; i++)
        {
            data[(int)i] = other.data[(int)i];
        }
        length = other.length;
    }

    /// <summary>
    /// Bytes are read big-endian from the end of the array in groups of four. For {01,02,03,04,05},
    /// length starts at 1, becomes 2 for the one leftover byte, data[0] = 0x02030405, and case 1
    /// puts 0x01 in data[1].
    /// </summary>
    public BigInteger(byte[] bytes)
    {
        length = (uint)(bytes.Length >> 2);
        int remainder = bytes.Length & 3;
        if (remainder != 0)
        {
            length++;
        }
        data = new uint[(int)length];
        int source = bytes.Length - 1;
        int target = 0;
        while (source >= 3)
        {
            data[target] = (uint)bytes[source - 3] << 24 | (uint)bytes[source - 2] << 16 | (uint)bytes[source - 1] << 8 | bytes[source];
            source -= 4;
            target++;
        }
        // The 1 to 3 leading bytes that did not fill a whole group go into the top word.
        switch (remainder)
        {
            case 1:
                data[(int)length - 1] = bytes[0];
                break;
            case 2:
                data[(int)length - 1] = (uint)bytes[0] << 8 | bytes[1];
                break;
            case 3:
                data[(int)length - 1] = (uint)bytes[0] << 16 | (uint)bytes[1] << 8 | bytes[2];
                break;
        }
        this.rbc();
    }

    /// <summary>
    /// Reverses the order, so words[0] becomes the most significant word data[length-1].
    /// </summary>
    internal BigInteger(uint[] words)
    {
        length = (uint)words.Length;
        data = new uint[(int)length];
        int source = (int)length - 1;
        int target = 0;
        while (source >= 0)
        {
            data[target] = words[source];
            source--;
            target++;
        }
        this.rbc();
    }

    internal BigInteger(uint value)
    {
        data = new uint[] { value };
    }

    internal BigInteger(ulong value)
    {
        // The low 32 bits go to word 0 and the high 32 bits to word 1.
        data = new uint[] { (uint)value, (uint)(value >> 32) };
        length = 2u;
        this.rbc();
    }

    public static implicit operator BigInteger(uint value)
    {
        return new BigInteger(value);
    }

    public static implicit operator BigInteger(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException("value");
        }
        return new BigInteger((uint)value);
    }

    public static implicit operator BigInteger(ulong value)
    {
        return new BigInteger(value);
    }

    public static implicit operator BigInteger(long value)
    {
        if (value < 0L)
        {
            throw new ArgumentOutOfRangeException("value");
        }
        return new BigInteger((ulong)value);
    }

    /// <summary>
    /// The == 0u checks copy the other operand, so the result is never the same instance as an
    /// argument.
    /// </summary>
    public static BigInteger operator +(BigInteger a, BigInteger b)
    {
        if (a == 0u)
        {
            return new BigInteger(b);
        }
        if (b == 0u)
        {
            return new BigInteger(a);
        }
        return BigIntegerOps.rbx(a, b);
    }

    public static BigInteger operator -(BigInteger a, BigInteger b)
    {
        // The order matters: b being zero is tested first, so 0 - 0 returns a copy of a instead of
        // throwing.
        if (b == 0u)
        {
            return new BigInteger(a);
        }
        if (a == 0u)
        {
            throw new ArithmeticException("Operation would return a negative value");
        }
        switch (BigIntegerOps.rcb(a, b))
        {
            case ComparisonResult.Equal:
                return (BigInteger)0;
            case ComparisonResult.GreaterThan:
                return BigIntegerOps.rby(a, b);
            case ComparisonResult.LessThan:
                throw new ArithmeticException("Operation would return a negative value");
        }
        // Reached only if rcb returns a value outside the three ComparisonResult members.
        throw new InvalidOperationException();
    }

    public static int operator %(BigInteger a, int b)
    {
        // The result takes the sign of b: with a negative b the call uses -b and negates what it
        // returns.
        if (b > 0)
        {
            return (int)BigIntegerOps.rby(a, (uint)b);
        }
        return -(int)BigIntegerOps.rby(a, (uint)(-b));
    }

    public static uint operator %(BigInteger a, uint b)
    {
        return BigIntegerOps.rby(a, b);
    }

    /// <summary>
    /// Division and remainder both come from rcd's two-element array, index 0 for the quotient and
    /// index 1 for the remainder.
    /// </summary>
    public static BigInteger operator %(BigInteger a, BigInteger b)
    {
        return BigIntegerOps.rcd(a, b)[1];
    }

    public static BigInteger operator /(BigInteger a, int b)
    {
        // Rejects zero as well as negative divisors, both with ArithmeticException.
        if (b <= 0)
        {
            throw new ArithmeticException("Operation would return a negative value");
        }
        return BigIntegerOps.rcc(a, (uint)b);
    }

    public static BigInteger operator /(BigInteger a, BigInteger b)
    {
        return BigIntegerOps.rcd(a, b)[0];
    }

    public static BigInteger operator *(BigInteger a, BigInteger b)
    {
        if (a == 0u || b == 0u)
        {
            return (BigInteger)0;
        }
        if (a.data.Length < a.length)
        {
            throw new ArgumentOutOfRangeException("bi1 out of range");
        }
        if (b.data.Length < b.length)
        {
            throw new ArgumentOutOfRangeException("bi2 out of range");
        }
        // The product of an n-word and an m-word number fits in n+m words. For 1 word times 2
        // words, 3 words are allocated before rbc is called on the result.
        BigInteger result = new BigInteger(ComparisonResult.GreaterThan, a.length + b.length);
        BigIntegerOps.rbx(a.data, 0u, a.length, b.data, 0u, b.length, result.data, 0u);
        result.rbc();
        return result;
    }

    public static BigInteger operator *(BigInteger a, int b)
    {
        if (b < 0)
        {
            throw new ArithmeticException("Operation would return a negative value");
        }
        if (b == 0)
        {
            return (BigInteger)0;
        }
        // Multiplying by 1 returns a copy, not a.
        if (b == 1)
        {
            return new BigInteger(a);
        }
        return BigIntegerOps.rbz(a, (uint)b);
    }

    public static BigInteger operator <<(BigInteger a, int shift)
    {
        return BigIntegerOps.rbx(a, shift);
    }

    public static BigInteger operator >>(BigInteger a, int shift)
    {
        return BigIntegerOps.rby(a, shift);
    }

    public static bool operator ==(BigInteger a, uint b)
    {
        // When a has more than one word in use, rbc runs on a, which is the operand itself, and
        // length is then checked again. Only a value with a single word in use can equal b.
        if (a.length != 1u)
        {
            a.rbc();
        }
        if (a.length != 1u)
        {
            return false;
        }
        return a.data[0] == b;
    }

    public static bool operator !=(BigInteger a, uint b)
    {
        if (a.length != 1u)
        {
            a.rbc();
        }
        if (a.length != 1u)
        {
            return true;
        }
        return !(a.data[0] == b);
    }

    public static bool operator ==(BigInteger a, BigInteger b)
    {
        // Two null references compare equal here, and exactly one null compares unequal, without
        // calling rcb.
        if ((object)a == (object)b)
        {
            return true;
        }
        if ((object)a == null || (object)b == null)
        {
            return false;
        }
        return BigIntegerOps.rcb(a, b) == ComparisonResult.Equal;
    }

    public static bool operator !=(BigInteger a, BigInteger b)
    {
        if ((object)a == (object)b)
        {
            return false;
        }
        if ((object)a == null || (object)b == null)
        {
            return true;
        }
        return BigIntegerOps.rcb(a, b) != ComparisonResult.Equal;
    }

    public static bool operator >(BigInteger a, BigInteger b)
    {
        // The relational operators rely on ComparisonResult converting to a negative, zero or
        // positive int for less, equal and greater.
        return (int)BigIntegerOps.rcb(a, b) > 0;
    }

    public static bool operator <(BigInteger a, BigInteger b)
    {
        return (int)BigIntegerOps.rcb(a, b) < 0;
    }

    public static bool operator >=(BigInteger a, BigInteger b)
    {
        return (int)BigIntegerOps.rcb(a, b) >= 0;
    }

    public static bool operator <=(BigInteger a, BigInteger b)
    {
        return (int)BigIntegerOps.rcb(a, b) <= 0;
    }

    public override int GetHashCode()
    {
        // XOR of the words in use; for words {1, 2} and length 2 the hash is 3.
        uint hash = 0u;
        for (uint i = 0u; i < length; i++)
        {
            hash ^= data[(int)i];
        }
        return (int)hash;
    }

    public override string ToString()
    {
        return this.rbf(10u);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // A boxed int is compared as a single-word value, and a negative int always gives false.
        // Besides int, only BigInteger is compared; any other type gives false.
        if (obj is int)
        {
            if ((int)obj < 0)
            {
                return false;
            }
            return this == (uint)(int)obj;
        }
        return obj is BigInteger && BigIntegerOps.rcb(this, (BigInteger)obj) == ComparisonResult.Equal;
    }

    internal sealed class ReciprocalHelper
    {
        private BigInteger modulus;
        private BigInteger reciprocal;

        internal ReciprocalHelper(BigInteger modulus)
        {
            this.modulus = modulus;
            // For a modulus of k words, word 2k is set to 1, which makes the value 2^(64k). That
            // is divided by the modulus, giving floor(2^(64k) / modulus), the constant Barrett
            // reduction uses. For k = 1 this is 2^64 / modulus.
            uint len = this.modulus.length << 1;
            reciprocal = new BigInteger(ComparisonResult.GreaterThan, len + 1u);
            reciprocal.data[(int)len] = 1u;
            reciprocal /= this.modulus;
        }
    }
}
