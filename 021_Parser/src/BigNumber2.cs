/*
 * Holds an arbitrary-size non-negative integer as 32-bit words, least significant first, and gives
 * it C# arithmetic, comparison and equality operators. The constructors that take bytes, word
 * arrays or a ulong fill data and then run feo(). The operators handle zero and negative cases
 * themselves and pass the real work to BigMath helpers. Subtraction throws when the result would
 * be below zero, and the int overloads of / and * throw for non-positive and negative arguments.
 * The comparison operators turn the Sign returned by BigMath.feu into a bool. Reciprocal stores a
 * divisor together with the quotient of a power of two by it.
 */
using System;

internal sealed partial class BigNumber2
{
    /// <summary>
    /// Words of the value, least significant at index 0. Its Length may exceed dataLength, and only
    /// the first dataLength words count.
    /// </summary>
    private uint[] data;
    internal static readonly uint[] EmptyDigits;

    /// <summary>
    /// Defaults to 1, so the single-word uint constructor, which sets only data, still reports one
    /// word in use.
    /// </summary>
    private uint dataLength = 1;

    /// <summary>
    /// Starts with 20 zero words, all counted as in use.
    /// </summary>
    internal BigNumber2()
    {
        data = new uint[20];
        this.dataLength = 20;
    }

    internal BigNumber2(Sign sign, uint len)
    {
        data = new uint[len];
        dataLength = len;
    }

    internal BigNumber2(BigNumber2 other)
    {
        data = (uint[])other.data.Clone();
        this.dataLength = other.dataLength;
    }

    /// <summary>
    /// Copies other's used words into a fresh buffer of len words and keeps other's dataLength, so
    /// any extra words stay zero. len must be at least other.dataLength, or the copy loop indexes
    /// past data.
    /// </summary>
    internal BigNumber2(BigNumber2 other, uint len)
    {
        data = new uint[len];
        for (uint i = 0; i < other.dataLength; ++i)
        {
            data[i] = other.data[i];
        }
        this.dataLength = other.dataLength;
    }

    /// <summary>
    /// Reads bytes as big-endian, so the last byte is the least significant. Whole 4-byte groups
    /// are taken from the end first. For {01,02,03,04,05}, dataLength is 1 + 1 = 2, data[0] becomes
    /// 0x02030405 and data[1] becomes 0x01.
    /// </summary>
    internal BigNumber2(byte[] bytes)
    {
        // One word per 4 bytes, plus one more when 1–3 bytes are left over. An empty array gives
        // zero words.
        dataLength = (uint)(bytes.Length >> 2);
        int r = bytes.Length & 3;
        if (r != 0)
        {
            dataLength++;
        }

        data = new uint[dataLength];
        int x = (bytes.Length - 1), i = 0;
        while (x >= 3)
        {
            data[i] = ((uint)bytes[x - 3] << 24) | ((uint)bytes[x - 2] << 16) | ((uint)bytes[x - 1] << 8) | (uint)bytes[x];
            x -= 4;
            i++;
        }
        // The r leftover bytes sit at indexes 0..r-1 and form the most significant word. When r is
        // 0, the loop has already consumed every byte.
        switch (r)
        {
            case 1:
                data[dataLength - 1] = (uint)bytes[0];
                break;
            case 2:
                data[dataLength - 1] = ((uint)bytes[0] << 8) | (uint)bytes[1];
                break;
            case 3:
                data[dataLength - 1] = ((uint)bytes[0] << 16) | ((uint)bytes[1] << 8) | (uint)bytes[2];
                break;
            default:
                break;
        }
        feo();
    }

    /// <summary>
    /// Takes words most significant first and reverses them into data, so {A, B} gives data[0] = B
    /// and data[1] = A.
    /// </summary>
    internal BigNumber2(uint[] words)
    {
        this.dataLength = (uint)words.Length;
        this.data = new uint[dataLength];
        int i = (int)(dataLength - 1), j = 0;
        while (i >= 0)
        {
            data[j] = words[i];
            i--;
            j++;
        }
        feo();
    }

    internal BigNumber2(uint value)
    {
        data = new uint[] { value };
    }

    internal BigNumber2(ulong value)
    {
        // The low 32 bits go in data[0] and the high 32 bits in data[1].
        data = new uint[] { (uint)value, (uint)(value >> 32) };
        this.dataLength = 2;
        feo();
    }

    public static implicit operator BigNumber2(uint value) => new BigNumber2(value);

    public static implicit operator BigNumber2(int value)
    {
        // A negative int has no representation here, so the conversion throws.
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.azv(844089539));
        }
        return new BigNumber2((uint)value);
    }

    public static implicit operator BigNumber2(ulong value) => new BigNumber2(value);

    public static BigNumber2 operator +(BigNumber2 left, BigNumber2 right)
    {
        // A zero operand returns a copy of the other, so the result never shares data with an
        // argument. The test against 0 binds to the uint == operator, which can run feo() on the
        // operand.
        if (left == 0)
        {
            return new BigNumber2(right);
        }

        if (right == 0)
        {
            return new BigNumber2(left);
        }

        return BigMath.dij(left, right);
    }

    public static BigNumber2 operator -(BigNumber2 left, BigNumber2 right)
    {
        // Subtracting zero copies left. Otherwise a zero left would give a negative result, so it
        // throws; a non-negative result is the rule here.
        if (right == 0)
        {
            return new BigNumber2(left);
        }

        if (left == 0)
        {
            throw new ArithmeticException(ResourceStrings.azv(844089593));
        }

        // Equal values give 0 and a larger left goes to BigMath.dik. A smaller left throws because
        // the difference would be negative.
        switch (BigMath.feu(left, right))
        {
            case Sign.CompareEqual:
                return 0;

            case Sign.CompareGreater:
                return BigMath.dik(left, right);

            case Sign.CompareLess:
                throw new ArithmeticException(ResourceStrings.azv(844089593));

            default:
                throw new InvalidOperationException();
        }
    }

    public static int operator %(BigNumber2 left, int divisor)
    {
        // For a non-positive divisor, this takes the remainder by its magnitude using the same
        // helper as the uint % operator, then negates it. So -7 yields the negated remainder for
        // 7.
        if (divisor <= 0)
        {
            return -(int)BigMath.dik(left, (uint)-divisor);
        }

        return (int)BigMath.dik(left, (uint)divisor);
    }

    public static uint operator %(BigNumber2 left, uint divisor) => BigMath.dik(left, divisor);

    /// <summary>
    /// BigMath.fev returns a pair. This operator takes index 1, and the / operator below takes
    /// index 0.
    /// </summary>
    public static BigNumber2 operator %(BigNumber2 left, BigNumber2 right) => BigMath.fev(left, right)[1];

    public static BigNumber2 operator /(BigNumber2 left, int divisor)
    {
        // Only positive divisors are handled; zero and negatives throw ArithmeticException.
        if (divisor > 0)
        {
            return BigMath.fex(left, (uint)divisor);
        }

        throw new ArithmeticException(ResourceStrings.azv(844089593));
    }

    public static BigNumber2 operator /(BigNumber2 left, BigNumber2 right) => BigMath.fev(left, right)[0];

    public static BigNumber2 operator *(BigNumber2 left, BigNumber2 right)
    {
        if (left == 0 || right == 0)
        {
            return 0;
        }

        // The multiply helper is told to read dataLength words from each data array, so a buffer
        // shorter than that count is rejected first.
        if (left.data.Length < left.dataLength)
        {
            throw new IndexOutOfRangeException(ResourceStrings.azv(844089487));
        }
        if (right.data.Length < right.dataLength)
        {
            throw new IndexOutOfRangeException(ResourceStrings.azv(844089508));
        }

        // A product of an m-word and an n-word value fits in m + n words; for example, 2 and 3
        // words give at most 5. The words are written into r.data from index 0, and feo() then
        // runs on r.
        BigNumber2 r = new BigNumber2(Sign.Init, left.dataLength + right.dataLength);
        BigMath.dij(left.data, 0, left.dataLength, right.data, 0, right.dataLength, r.data, 0);
        r.feo();

        return r;
    }

    public static BigNumber2 operator *(BigNumber2 left, int factor)
    {
        // Negative factors throw. A factor of 0 or 1 is answered without calling BigMath.fez, and
        // 1 returns a copy.
        if (factor < 0)
        {
            throw new ArithmeticException(ResourceStrings.azv(844089593));
        }
        if (factor == 0)
        {
            return 0;
        }
        if (factor == 1)
        {
            return new BigNumber2(left);
        }

        return BigMath.fez(left, (uint)factor);
    }

    public static BigNumber2 operator <<(BigNumber2 value, int n) => BigMath.dij(value, n);

    public static BigNumber2 operator >>(BigNumber2 value, int n) => BigMath.dik(value, n);

    public static bool operator ==(BigNumber2 left, uint right)
    {
        // Runs feo() on left in place whenever it has more than one used word. Afterwards only a
        // single-word value can match right, so a value still spanning several words is unequal.
        if (left.dataLength > 1)
        {
            left.feo();
        }
        if ((left.dataLength == 1))
        {
            return (left.data[0] == right);
        }
        return false;
    }

    public static bool operator !=(BigNumber2 left, uint right)
    {
        if (left.dataLength > 1)
        {
            left.feo();
        }
        if ((left.dataLength == 1))
        {
            return (left.data[0] != right);
        }
        return true;
    }

    public static bool operator ==(BigNumber2 left, BigNumber2 right)
    {
        // Reference equality covers two nulls and the same object. A single null then gives false,
        // and only two non-null values reach BigMath.feu.
        if ((object)left == (object)right)
        {
            return true;
        }
        if ((null == left) || (null == right))
        {
            return false;
        }

        return BigMath.feu(left, right) == Sign.CompareEqual;
    }

    public static bool operator !=(BigNumber2 left, BigNumber2 right)
    {
        if ((object)left == (object)right)
        {
            return false;
        }
        if ((null == left) || (null == right))
        {
            return true;
        }

        return BigMath.feu(left, right) != Sign.CompareEqual;
    }

    /// <summary>
    /// Ordering reads the int value of the Sign from BigMath.feu: above 0 means greater and below 0
    /// means less.
    /// </summary>
    public static bool operator >(BigNumber2 left, BigNumber2 right) => (int)BigMath.feu(left, right) > 0;

    public static bool operator <(BigNumber2 left, BigNumber2 right) => (int)BigMath.feu(left, right) < 0;

    public static bool operator >=(BigNumber2 left, BigNumber2 right) => (int)BigMath.feu(left, right) >= 0;

    public static bool operator <=(BigNumber2 left, BigNumber2 right) => (int)BigMath.feu(left, right) <= 0;

    public override int GetHashCode()
    {
        // XORs the used words. Zero words leave the hash unchanged, so a padded {3, 0} and {3}
        // both give 3.
        uint r = 0;
        uint i = 0;
        while (i < dataLength)
        {
            r ^= data[i];
            i++;
        }
        return (int)r;
    }

    public override string ToString() => feq(10);

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // A boxed int goes through the uint == operator, and a negative int is never equal. Any
        // other non-null object is cast to BigNumber2, which throws InvalidCastException for other
        // types.
        if (obj is int)
        {
            return (int)obj >= 0 && (this == (uint)(int)obj);
        }

        return BigMath.feu(this, (BigNumber2)obj) == Sign.CompareEqual;
    }

    internal sealed class Reciprocal
    {
        private BigNumber2 divisor;
        private BigNumber2 reciprocal;

        internal Reciprocal(BigNumber2 value)
        {
            this.divisor = value;
            // For an n-word divisor, builds a (2n + 1)-word value whose top word is 1, which is
            // 2^(64n). With n = 2 that is 2^128, so reciprocal becomes 2^128 / divisor.
            uint d = (divisor.dataLength << 1);
            this.reciprocal = new BigNumber2(Sign.Init, (d + 1));
            this.reciprocal.data[d] = 1;
            this.reciprocal = reciprocal / divisor;
        }
    }
}
