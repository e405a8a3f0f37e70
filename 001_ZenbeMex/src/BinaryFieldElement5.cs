/*
 * Holds an integer residue modulo a modulus, plus an optional reduction factor, and implements
 * field arithmetic whose results are new instances sharing the same modulus and factor. Each
 * operation combines raw BigNumber values and passes the result through Reduce. Reduce uses plain
 * Mod when the factor is null, folds the high bits when the factor is positive, and subtracts a
 * quotient estimate when it is negative. Halve finds modular square roots using CheckSquareRoot
 * and LucasSequence. By behaviour, Negate adds one, Square negates and Increment squares.
 */
using System;

internal sealed class BinaryFieldElement5 : SimpleObjectBase
{
    /// <summary>
    /// All arithmetic helpers assume their inputs already lie in [0, modulus) and keep results
    /// there.
    /// </summary>
    private readonly BigNumber modulus;
    /// <summary>
    /// Null, positive or negative; the sign selects which branch of Reduce runs.
    /// </summary>
    private readonly BigNumber reductionFactor;
    private readonly BigNumber value;

    internal BinaryFieldElement5(BigNumber modulus, BigNumber reductionFactor, BigNumber value)
    {
        this.modulus = modulus;
        this.reductionFactor = reductionFactor;
        this.value = value;
    }

    /// <summary>
    /// Computes a reduction factor rather than a root. For moduli of at least 96 bits whose top 64
    /// bits are all ones, it returns 2^bitLength − modulus; for example, modulus 2^256 − 189 gives
    /// 189. Otherwise, if the bit length is a multiple of 8, it returns the negated quotient of
    /// 2^(2·bitLength) by the modulus. In every other case it returns null.
    /// </summary>
    internal static BigNumber SquareRoot(BigNumber modulus)
    {
        int bitLength = modulus.BitLength();
        if (bitLength >= 96)
        {
            // The shifted value holds exactly the top 64 bits, so its 64-bit form equals −1 only
            // when all of them are set.
            if (modulus.ShiftRight(bitLength - 64).ToInt64() == -1L)
            {
                return BigNumber.One.ShiftLeft(bitLength).Subtract(modulus);
            }
            if ((bitLength & 7) == 0)
            {
                return BigNumber.One.ShiftLeft(bitLength << 1).Divide(modulus).Negate();
            }
        }
        return null;
    }

    public override BigNumber GetNumber() { return value; }

    public override string ToHexText() { return StringTable2.Lookup(-2077774600); }

    /// <summary>
    /// Reports the modulus's bit length, not the value's.
    /// </summary>
    public override int GetBitLength() { return modulus.BitLength(); }

    public BigNumber GetModulus() { return modulus; }

    public override FieldElement Add(FieldElement other) { return new BinaryFieldElement5(modulus, reductionFactor, AddMod(value, other.GetNumber())); }

    /// <summary>
    /// Adds one, wrapping modulus − 1 to zero.
    /// </summary>
    public override FieldElement Negate()
    {
        BigNumber result = value.Add(BigNumber.One);
        if (result.CompareTo(modulus) == 0) result = BigNumber.Zero;
        return new BinaryFieldElement5(modulus, reductionFactor, result);
    }

    public override FieldElement Subtract(FieldElement other) { return new BinaryFieldElement5(modulus, reductionFactor, SubtractMod(value, other.GetNumber())); }

    public override FieldElement Multiply(FieldElement other) { return new BinaryFieldElement5(modulus, reductionFactor, MultiplyMod(value, other.GetNumber())); }

    /// <summary>
    /// Computes this·a − b·c; the difference may be negative, which Reduce handles.
    /// </summary>
    public override FieldElement MultiplyAndAdd(FieldElement a, FieldElement b, FieldElement c)
    {
        BigNumber thisValue = value;
        BigNumber aValue = a.GetNumber();
        BigNumber bValue = b.GetNumber();
        BigNumber cValue = c.GetNumber();
        BigNumber firstProduct = thisValue.Multiply(aValue);
        BigNumber secondProduct = bValue.Multiply(cValue);
        return new BinaryFieldElement5(modulus, reductionFactor, Reduce(firstProduct.Subtract(secondProduct)));
    }

    /// <summary>
    /// Computes this·a + b·c. With a negative factor, a sum wider than twice the modulus bit length
    /// first has modulus·2^bitLength subtracted, which leaves the residue unchanged before the
    /// quotient-estimate branch of Reduce.
    /// </summary>
    public override FieldElement MultiplyAndSubtract(FieldElement a, FieldElement b, FieldElement c)
    {
        BigNumber thisValue = value;
        BigNumber sum;
        BigNumber aValue = a.GetNumber();
        BigNumber bValue = b.GetNumber();
        BigNumber cValue = c.GetNumber();
        BigNumber firstProduct = thisValue.Multiply(aValue);
        BigNumber secondProduct = bValue.Multiply(cValue);
        sum = firstProduct.Add(secondProduct);
        if (reductionFactor != null && reductionFactor.Sign() < 0 && sum.BitLength() > (modulus.BitLength() << 1))
        {
            sum = sum.Subtract(modulus.ShiftLeft(modulus.BitLength()));
        }
        return new BinaryFieldElement5(modulus, reductionFactor, Reduce(sum));
    }

    /// <summary>
    /// Multiplies by the modular inverse of the other value.
    /// </summary>
    public override FieldElement Divide(FieldElement other) { return new BinaryFieldElement5(modulus, reductionFactor, MultiplyMod(value, ModularInverse(other.GetNumber()))); }

    /// <summary>
    /// Returns modulus − value; zero returns this, so the result is 0 rather than the modulus
    /// itself.
    /// </summary>
    public override FieldElement Square()
    {
        if (value.Sign() != 0)
        {
            return new BinaryFieldElement5(modulus, reductionFactor, modulus.Subtract(value));
        }
        return this;
    }

    /// <summary>
    /// Squares the value modulo the modulus.
    /// </summary>
    public override FieldElement Increment() { return new BinaryFieldElement5(modulus, reductionFactor, MultiplyMod(value, value)); }

    /// <summary>
    /// Computes this² − a·b, reduced.
    /// </summary>
    public override FieldElement AddScaled(FieldElement a, FieldElement b)
    {
        BigNumber thisValue = value;
        BigNumber aValue = a.GetNumber();
        BigNumber bValue = b.GetNumber();
        BigNumber squared = thisValue.Multiply(thisValue);
        BigNumber product = aValue.Multiply(bValue);
        return new BinaryFieldElement5(modulus, reductionFactor, Reduce(squared.Subtract(product)));
    }

    /// <summary>
    /// Computes this² + a·b, with the same pre-subtraction as MultiplyAndSubtract for a negative
    /// factor.
    /// </summary>
    public override FieldElement SubtractScaled(FieldElement a, FieldElement b)
    {
        BigNumber thisValue = value;
        BigNumber aValue = a.GetNumber();
        BigNumber bValue = b.GetNumber();
        BigNumber squared = thisValue.Multiply(thisValue);
        BigNumber product = aValue.Multiply(bValue);
        BigNumber sum = squared.Add(product);
        if (reductionFactor != null && reductionFactor.Sign() < 0 && sum.BitLength() > (modulus.BitLength() << 1))
        {
            sum = sum.Subtract(modulus.ShiftLeft(modulus.BitLength()));
        }
        return new BinaryFieldElement5(modulus, reductionFactor, Reduce(sum));
    }

    public override FieldElement Invert() { return new BinaryFieldElement5(modulus, reductionFactor, ModularInverse(value)); }

    /// <summary>
    /// Returns a square root of the value, or null when none is found; the method is chosen by the
    /// modulus's low bits. Zero and one return themselves, and an even modulus throws.
    /// </summary>
    public override FieldElement Halve()
    {
        if (IsZero() || IsOne())
            return this;
        if (!modulus.TestBit(0))
            throw new NotImplementedException(StringTable2.Lookup(-2077774601));
        // Modulus ≡ 3 mod 4: raises the value to (p+1)/4. For p = 7 and value 2 this gives 4, and
        // 4² = 16 ≡ 2; CheckSquareRoot rejects non-residues.
        if (modulus.TestBit(1))
        {
            BigNumber exponent = modulus.ShiftRight(2).Add(BigNumber.One);
            return CheckSquareRoot(new BinaryFieldElement5(modulus, reductionFactor, value.ModPow(exponent, modulus)));
        }
        // Modulus ≡ 5 mod 8. The candidate is value^((p+3)/8), and candidate·power equals
        // value^((p−1)/4). When that is not 1, the candidate is multiplied by 2^((p−1)/4). For p =
        // 13 and value 10: power 10, candidate 9, 9·10 ≡ 12, factor 8, result 72 ≡ 7, and 7² = 49
        // ≡ 10.
        if (modulus.TestBit(2))
        {
            BigNumber power;
            BigNumber candidate;
            BigNumber factor;
            BigNumber adjusted;
            power = value.ModPow(modulus.ShiftRight(3), modulus);
            candidate = MultiplyMod(power, value);
            if (MultiplyMod(candidate, power).Equals(BigNumber.One))
            {
                return CheckSquareRoot(new BinaryFieldElement5(modulus, reductionFactor, candidate));
            }
            factor = BigNumber.Two.ModPow(modulus.ShiftRight(2), modulus);
            adjusted = MultiplyMod(candidate, factor);
            return CheckSquareRoot(new BinaryFieldElement5(modulus, reductionFactor, adjusted));
        }
        {
            BigNumber legendreExponent;
            BigNumber x;
            BigNumber fourX;
            BigNumber modulusMinusOne;
            // (p−1)/2. Euler's criterion: a value whose power is not 1 has no root, so the method
            // returns null.
            legendreExponent = modulus.ShiftRight(1);
            if (!value.ModPow(legendreExponent, modulus).Equals(BigNumber.One))
            {
                return null;
            }
            x = value;
            fourX = Double(Double(x));
            // (p+1)/2, the Lucas index.
            BigNumber k = legendreExponent.Add(BigNumber.One);
            modulusMinusOne = modulus.Subtract(BigNumber.One);
            while (true)
            {
                // Random values are drawn at the modulus bit length and kept only when below the
                // modulus.
                BigNumber p = BigNumber.CreateRandom(modulus.BitLength());
                if (p.CompareTo(modulus) < 0)
                {
                    // Accepts P only when P² − 4x is a non-residue, that is, when its power equals
                    // p − 1.
                    if (Reduce(p.Multiply(p).Subtract(fourX)).ModPow(legendreExponent, modulus).Equals(modulusMinusOne))
                    {
                        BigNumber[] sequence = LucasSequence(p, x, k);
                        BigNumber u = sequence[0];
                        BigNumber v = sequence[1];
                        // If V² = 4x, then V/2 or its negation is a root; this path returns
                        // without CheckSquareRoot.
                        if (MultiplyMod(v, v).Equals(fourX))
                        {
                            return new BinaryFieldElement5(modulus, reductionFactor, HalveReduced(v));
                        }
                        // U outside {1, p−1} ends the search with null at the end of the method;
                        // otherwise a new P is tried.
                        if (!u.Equals(BigNumber.One) && !u.Equals(modulusMinusOne))
                        {
                            break;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Squares the candidate through Increment and returns null unless the square equals this
    /// value.
    /// </summary>
    private FieldElement CheckSquareRoot(FieldElement root) { if (!root.Increment().EqualsValue(this)) { return null; } return root; }

    /// <summary>
    /// Returns U_k and V_k of the Lucas sequences for parameters P and Q modulo the modulus,
    /// scanning k's bits from the top; ql and qh track powers of Q.
    /// </summary>
    private BigNumber[] LucasSequence(BigNumber p, BigNumber q, BigNumber k)
    {
        int bitLength = k.BitLength();
        BigNumber ql, vl, uh, vh, qh;
        int i, j;
        int lowestBit = k.GetLowestSetBit();
        uh = BigNumber.One;
        vl = BigNumber.Two;
        vh = p;
        ql = BigNumber.One;
        qh = BigNumber.One;
        // Bits above the lowest set bit: a set bit advances the high pair, and a clear bit
        // advances the low pair.
        for (i = bitLength - 1; i >= (lowestBit + 1); --i)
        {
            ql = MultiplyMod(ql, qh);
            if (k.TestBit(i))
            {
                qh = MultiplyMod(ql, q);
                uh = MultiplyMod(uh, vh);
                vl = Reduce(vh.Multiply(vl).Subtract(p.Multiply(ql)));
                vh = Reduce(vh.Multiply(vh).Subtract(qh.ShiftLeft(1)));
            }
            else
            {
                qh = ql;
                uh = Reduce(uh.Multiply(vl).Subtract(ql));
                vh = Reduce(vh.Multiply(vl).Subtract(p.Multiply(ql)));
                vl = Reduce(vl.Multiply(vl).Subtract(ql.ShiftLeft(1)));
            }
        }
        // Handles the lowest set bit itself.
        ql = MultiplyMod(ql, qh);
        qh = MultiplyMod(ql, q);
        uh = Reduce(uh.Multiply(vl).Subtract(ql));
        vl = Reduce(vh.Multiply(vl).Subtract(p.Multiply(ql)));
        ql = MultiplyMod(ql, qh);
        // Each trailing zero bit doubles the index: U becomes U·V, and V becomes V² − 2Q^n.
        for (j = 1; j <= lowestBit; ++j)
        {
            uh = MultiplyMod(uh, vl);
            vl = Reduce(vl.Multiply(vl).Subtract(ql.ShiftLeft(1)));
            ql = MultiplyMod(ql, ql);
        }
        return new[] { uh, vl };
    }

    /// <summary>
    /// One subtraction suffices because both inputs are below the modulus.
    /// </summary>
    protected BigNumber AddMod(BigNumber a, BigNumber b)
    {
        BigNumber sum = a.Add(b);
        if (sum.CompareTo(modulus) >= 0)
        {
            sum = sum.Subtract(modulus);
        }
        return sum;
    }

    protected BigNumber Double(BigNumber a)
    {
        BigNumber doubled = a.ShiftLeft(1);
        if (doubled.CompareTo(modulus) >= 0)
        {
            doubled = doubled.Subtract(modulus);
        }
        return doubled;
    }

    /// <summary>
    /// An odd value is made even by adding the modulus; for p = 17 and a = 5 this gives 11, and
    /// 2·11 = 22 ≡ 5.
    /// </summary>
    protected BigNumber HalveValue(BigNumber a)
    {
        if (a.TestBit(0))
        {
            a = modulus.Add(a);
        }
        return a.ShiftRight(1);
    }

    /// <summary>
    /// An odd value gives (p − a)/2, which is congruent to −a/2; for p = 17 and a = 5 this gives 6,
    /// and 2·6 ≡ −5. An even value is simply halved.
    /// </summary>
    protected BigNumber HalveReduced(BigNumber a)
    {
        if (a.TestBit(0))
        {
            a = modulus.Subtract(a);
        }
        return a.ShiftRight(1);
    }

    protected BigNumber ModularInverse(BigNumber a) { return BigIntegerHelpers.ModInverse(modulus, a); }

    protected BigNumber MultiplyMod(BigNumber a, BigNumber b) { return Reduce(a.Multiply(b)); }

    protected BigNumber Reduce(BigNumber x)
    {
        if (reductionFactor == null)
        {
            x = x.Mod(modulus);
        }
        else
        {
            // Reduces the magnitude and reflects the result afterwards.
            bool negative = x.Sign() < 0;
            if (negative)
            {
                x = x.Abs();
            }
            int bitLength = modulus.BitLength();
            if (reductionFactor.Sign() > 0)
            {
                BigNumber mask = BigNumber.One.ShiftLeft(bitLength);
                bool factorIsOne = reductionFactor.Equals(BigNumber.One);
                // Replaces x with high·factor + low, where low is x mod 2^n; when the factor is
                // 2^n − p, this keeps the residue because 2^n ≡ factor.
                while (x.BitLength() > (bitLength + 1))
                {
                    BigNumber high = x.ShiftRight(bitLength);
                    BigNumber low = x.Remainder(mask);
                    if (!factorIsOne)
                    {
                        high = high.Multiply(reductionFactor);
                    }
                    x = high.Add(low);
                }
            }
            else
            {
                // A value from 1 to 32; n = 256 gives 32, and n = 255 gives 31.
                int extraBits = ((bitLength - 1) & 31) + 1;
                // Estimates a multiple of the modulus using −factor as the multiplier; both terms
                // are then taken modulo 2^(n+extraBits), and a negative difference is corrected by
                // adding that bound.
                BigNumber quotient = reductionFactor.Negate().Multiply(x.ShiftRight(bitLength - extraBits)).ShiftRight(bitLength + extraBits).Multiply(modulus);
                BigNumber bound = BigNumber.One.ShiftLeft(bitLength + extraBits);
                quotient = quotient.Remainder(bound);
                x = x.Remainder(bound);
                x = x.Subtract(quotient);
                if (x.Sign() < 0)
                {
                    x = x.Add(bound);
                }
            }
            // A final correction, since both branches can leave x slightly above the modulus.
            while (x.CompareTo(modulus) >= 0)
            {
                x = x.Subtract(modulus);
            }
            // A nonzero result of a negative input becomes p − x; zero stays zero.
            if (negative && x.Sign() != 0)
            {
                x = modulus.Subtract(x);
            }
        }
        return x;
    }

    protected BigNumber SubtractMod(BigNumber a, BigNumber b)
    {
        BigNumber difference = a.Subtract(b);
        if (difference.Sign() < 0)
        {
            difference = difference.Add(modulus);
        }
        return difference;
    }

    /// <summary>
    /// Compares the modulus and value only; the reduction factor is ignored, matching GetHashCode.
    /// </summary>
    public override bool Equals(object obj)
    {
        BinaryFieldElement5 other = obj as BinaryFieldElement5;
        return other != null && IsSameAs(other);
    }

    public bool IsSameAs(BinaryFieldElement5 other)
    {
        if (this == other)
        {
            return true;
        }
        return modulus.Equals(other.modulus) && value.Equals(other.value);
    }

    public override int GetHashCode() { return modulus.GetHashCode() ^ value.GetHashCode(); }
}
