/*
 * Wraps a big-number value checked by Validate against a GenerationContext, and compares keys by
 * value plus the inherited scope test. Validate rejects null and anything outside 2 to prime minus
 * 2. When the context has an order, it also requires membership of that subgroup: a Legendre
 * symbol of 1 when prime equals 2·order + 1, otherwise value^order mod prime equal to 1.
 */
using System;

internal sealed class ElementKey : ScopedEquatable
{
    private readonly BigNumber2 element;

    public ElementKey(BigNumber2 value, GenerationContext context)
        : base(false, context)
    {
        element = Validate(value, context);
    }

    public ElementKey(BigNumber2 value, GenerationContext context, ItemKey2 key)
        : base(false, context, key)
    {
        element = Validate(value, context);
    }

    private static BigNumber2 Validate(BigNumber2 value, GenerationContext context)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246149577));
        }
        BigNumber2 prime = context.GetPrime();
        if (value.CompareTo(BigNumber2.Two) < 0 || value.CompareTo(prime.Subtract(BigNumber2.Two)) > 0)
        {
            throw new ArgumentException(StringTable.Get(1246149574), StringTable.Get(1246149538));
        }
        BigNumber2 order = context.GetOrder();
        if (order == null)
        {
            return value;
        }
        // For p = 2q + 1 the order-q subgroup is exactly the quadratic residues, so the symbol
        // test replaces a full exponentiation.
        if (prime.TestBit(0) && prime.BitLength() - 1 == order.BitLength() && prime.ShiftRight(1).Equals(order))
        {
            if (1 == Legendre(value, prime))
            {
                return value;
            }
        }
        else if (BigNumber2.One.Equals(value.ModPow(order, prime)))
        {
            return value;
        }
        throw new ArgumentException(StringTable.Get(1246149535), StringTable.Get(1246149484));
    }

    public BigNumber2 GetElement()
    {
        return element;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        if (!(obj is ElementKey other))
        {
            return false;
        }
        return this.IsEqualTo(other);
    }

    protected bool IsEqualTo(ElementKey other)
    {
        if (element.Equals(other.element))
        {
            return SameScope(other);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return element.GetHashCode() ^ base.GetHashCode();
    }

    /// <summary>
    /// Computes a binary Jacobi symbol on word arrays sized from the modulus. Bit 1 of sign
    /// collects the -1 factors, and the loop stops when a equals b, leaving their gcd in b.
    /// </summary>
    private static int Legendre(BigNumber2 value, BigNumber2 modulus)
    {
        int bits = modulus.BitLength();
        int length = ArrayOps.GetWordCount(bits);
        uint[] a = ArrayOps.FromBigNumber(bits, value);
        uint[] b = ArrayOps.FromBigNumber(bits, modulus);
        int sign = 0;
        while (true)
        {
            if (a[0] == 0)
            {
                // A zero low word is 32 factors of two, an even count, so sign is left alone.
                ArrayOps.ShiftDownWord(length, a, 0u);
                continue;
            }
            int shift = BitOperations.TrailingZeroCount((int)a[0]);
            if (shift > 0)
            {
                ArrayOps.ShiftDownBits(length, a, shift, 0u);
                int low = (int)b[0];
                // Bit 1 of low ^ (low >> 1) is set when b mod 8 is 3 or 5, and shift << 1 keeps it
                // only for an odd shift.
                sign ^= (low ^ (low >> 1)) & (shift << 1);
            }
            int comparison = ArrayOps.Compare(length, a, b);
            if (comparison == 0)
            {
                break;
            }
            if (comparison < 0)
            {
                // Swapping applies reciprocity: bit 1 of a[0] & b[0] is set only when both are 3
                // mod 4.
                sign ^= (int)(a[0] & b[0]);
                uint[] temp = a;
                a = b;
                b = temp;
            }
            while (a[length - 1] == 0)
            {
                length--;
            }
            ArrayOps.Subtract(length, a, b, a);
        }
        // A gcd above one yields 0; otherwise bit 1 of sign maps to -1 and its absence to 1.
        if (!ArrayOps.IsOne(length, b))
        {
            return 0;
        }
        return 1 - (sign & 2);
    }
}
