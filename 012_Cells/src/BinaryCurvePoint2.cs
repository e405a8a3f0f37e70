/*
 * Holds one value below a modulus, plus an optional residue used for reduction, and implements the
 * FieldElement2 operations by building new instances that share the same modulus and residue. Each
 * operation reads the other operand's value through GetSubgroupOrder, combines it with this value
 * using BigNumber2 calls, and passes the result through one of the protected helpers before
 * wrapping it. ReduceModulo is the shared reduction path. DecompressPoint picks a root-finding
 * method from modulus.anvz(0), anvz(1) and anvz(2), and in its general branch loops over
 * candidates through LucasSequence.
 */
using System;

internal sealed class BinaryCurvePoint2 : FieldElementBase2
{
    /// <summary>
    /// Every instance's value must compare below this; the constructor enforces it, and the helpers
    /// restore it after each operation.
    /// </summary>
    private readonly BigNumber2 modulus;
    /// <summary>
    /// May be null. ReduceModulo chooses its path by whether this is null and by the sign of
    /// anwl(). MultiplySubtract and DivideAndSquare also check that sign.
    /// </summary>
    private readonly BigNumber2 residue;
    /// <summary>
    /// Exposed through GetSubgroupOrder, which is how every binary operation reads the other
    /// operand's value.
    /// </summary>
    private readonly BigNumber2 element;

    internal BinaryCurvePoint2(BigNumber2 q, BigNumber2 r, BigNumber2 s)
    {
        // Rejects a null value, a value whose anwl() is negative, or one that does not compare
        // below q. The residue r is not checked and may be null.
        if (s == null || s.anwl() < 0 || s.anwc(q) >= 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188352399), StringPool.Lookup(-188352423));
        }
        this.modulus = q;
        this.residue = r;
        this.element = s;
    }

    /// <summary>
    /// Does not depend on any instance. It returns null when p.anwa() is below 96 or when neither
    /// test below holds. Otherwise the first passing test picks the result; for example, 128 bits
    /// passes the multiple-of-8 test and 100 bits fails it.
    /// </summary>
    internal static BigNumber2 SolveQuadratic(BigNumber2 p)
    {
        int bits = p.anwa();
        if (bits >= 96)
        {
            if (p.anwl(bits - 64).anwj() == -1)
            {
                return BigNumber2.anva.anwk(bits).anwn(p);
            }
            if ((bits & 0x07) == 0)
            {
                return BigNumber2.anva.anwk(bits << 1).anwd(p).anwd();
            }
        }
        return null;
    }

    public override BigNumber2 GetSubgroupOrder()
    {
        return element;
    }

    public override string CurveName
    {
        get
        {
            return StringPool.Lookup(-188352478);
        }
    }

    public override int FieldDegree
    {
        get
        {
            // InvertElement sizes its 32-bit word arrays from this value.
            return modulus.anwa();
        }
    }

    public BigNumber2 GetFieldPolynomial()
    {
        return modulus;
    }

    public override FieldElement2 Multiply(FieldElement2 b)
    {
        // MultiplyReduced subtracts the modulus at most once, so this result relies on the
        // operands already being in range.
        return new BinaryCurvePoint2(modulus, residue, MultiplyReduced(element, b.GetSubgroupOrder()));
    }

    public override FieldElement2 Negate()
    {
        BigNumber2 c = element.anvv(BigNumber2.anva);
        // A result equal to the modulus is replaced with anuz, so the stored value stays below the
        // modulus as the constructor requires.
        if (c.anwc(modulus) == 0)
        {
            c = BigNumber2.anuz;
        }
        return new BinaryCurvePoint2(modulus, residue, c);
    }

    public override FieldElement2 Divide(FieldElement2 b)
    {
        return new BinaryCurvePoint2(modulus, residue, AddModulo(element, b.GetSubgroupOrder()));
    }

    public override FieldElement2 Square(FieldElement2 b)
    {
        return new BinaryCurvePoint2(modulus, residue, ModularProduct(element, b.GetSubgroupOrder()));
    }

    public override FieldElement2 MultiplyAdd(FieldElement2 b, FieldElement2 c, FieldElement2 e)
    {
        BigNumber2 t = e.GetSubgroupOrder();
        BigNumber2 y = element.anwk(b.GetSubgroupOrder());
        BigNumber2 z = c.GetSubgroupOrder().anwk(t);
        // Both products are formed unreduced and combined with anwn, then reduced once.
        return new BinaryCurvePoint2(modulus, residue, ReduceModulo(y.anwn(z)));
    }

    public override FieldElement2 MultiplySubtract(FieldElement2 b, FieldElement2 c, FieldElement2 e)
    {
        BigNumber2 q = element;
        BigNumber2 x1 = b.GetSubgroupOrder();
        BigNumber2 y1 = c.GetSubgroupOrder();
        BigNumber2 x2 = e.GetSubgroupOrder();
        BigNumber2 size = q.anwk(x1).anvv(y1.anwk(x2));
        if (this.residue != null)
        {
            if (this.residue.anwl() < 0)
            {
                // Runs only for a negative residue. It applies one anwn with
                // modulus.anwk(modulus.anwa()) when the product is wider than twice the modulus
                // width. For a 256-bit modulus, a 513-bit value triggers it and a 512-bit value
                // does not.
                if (size.anwa() > this.modulus.anwa() << 1)
                {
                    size = size.anwn(this.modulus.anwk(this.modulus.anwa()));
                }
            }
        }
        return new BinaryCurvePoint2(modulus, residue, ReduceModulo(size));
    }

    public override FieldElement2 Halve(FieldElement2 b)
    {
        return new BinaryCurvePoint2(modulus, residue, ModularProduct(element, InvertElement(b.GetSubgroupOrder())));
    }

    public override FieldElement2 Reduce()
    {
        // A zero value is returned as this, so only nonzero values go through modulus.anwn.
        if (this.element.anwl() != 0)
        {
            return new BinaryCurvePoint2(this.modulus, this.residue, this.modulus.anwn(this.element));
        }
        return this;
    }

    public override FieldElement2 Twice()
    {
        return new BinaryCurvePoint2(this.modulus, this.residue, this.ModularProduct(this.element, element));
    }

    public override FieldElement2 MultiplyAndSquare(FieldElement2 b, FieldElement2 c)
    {
        BigNumber2 a = element;
        BigNumber2 x1 = b.GetSubgroupOrder();
        BigNumber2 y1 = c.GetSubgroupOrder();
        BigNumber2 t = a.anwk(a);

        // The product of this value with itself is combined with the product of b and c before a
        // single reduction.
        BigNumber2 x3 = t.anwn(x1.anwk(y1));

        return new BinaryCurvePoint2(modulus, residue, ReduceModulo(x3));
    }

    public override FieldElement2 DivideAndSquare(FieldElement2 b, FieldElement2 c)
    {
        BigNumber2 x1 = element;
        BigNumber2 x2 = b.GetSubgroupOrder();
        BigNumber2 y2 = c.GetSubgroupOrder();

        BigNumber2 x3 = x1.anwk(x1);
        BigNumber2 t = x2.anwk(y2);
        x3 = x3.anvv(t);

        if (this.residue != null)
        {
            if (this.residue.anwl() < 0)
            {
                // The same width check as in MultiplySubtract, applied before the final reduction.
                if (x3.anwa() > this.modulus.anwa() << 1)
                {
                    x3 = x3.anwn(this.modulus.anwk(this.modulus.anwa()));
                }
            }
        }

        return new BinaryCurvePoint2(modulus, residue, ReduceModulo(x3));
    }

    public override FieldElement2 Inverse()
    {
        return new BinaryCurvePoint2(this.modulus, this.residue, InvertElement(element));
    }

    public override FieldElement2 DecompressPoint()
    {
        // When llf() or llg() is true, the instance is returned unchanged without any modulus
        // checks.
        if (this.llf() || this.llg())
        {
            return this;
        }

        if (!modulus.anvz(0))
        {
            throw StreamUtil.aylc(StringPool.Lookup(-188352459));
        }
        // Every candidate produced in these branches goes through CheckRoot, so a candidate that
        // does not square back to this value yields null.
        if (modulus.anvz(1))
        {
            BigNumber2 p = modulus;
            BigNumber2 A = element;

            BigNumber2 qInverse = p.anwl(2).anvv(BigNumber2.anva);
            return CheckRoot(new BinaryCurvePoint2(p, residue, A.anvv(qInverse, p)));
        }

        if (modulus.anvz(2))
        {
            BigNumber2 p = modulus;
            BigNumber2 A = element;

            BigNumber2 r = A.anvv(p.anwl(3), p);
            BigNumber2 r2 = ModularProduct(r, A);
            // If r2 fails this test, it is multiplied by e before the CheckRoot test.
            if (ModularProduct(r2, r).Equals(BigNumber2.anva))
            {
                return CheckRoot(new BinaryCurvePoint2(p, residue, r2));
            }

            BigNumber2 e = BigNumber2.anvb.anvv(p.anwl(2), p);
            BigNumber2 r3 = ModularProduct(r2, e);
            return CheckRoot(new BinaryCurvePoint2(p, residue, r3));
        }

        BigNumber2 u = modulus.anwl(1);
        // Values that fail this test against u return null before any candidate search.
        if (!element.anvv(u, modulus).Equals(BigNumber2.anva))
        {
            return null;
        }

        BigNumber2 a = element;
        BigNumber2 fourA = DoubleReduced(DoubleReduced(a));

        BigNumber2 d = u.anvv(BigNumber2.anva);
        BigNumber2 o = modulus.anwn(BigNumber2.anva);
        // The loop has no iteration limit and ends only by returning. Candidates at or above the
        // modulus, and those failing the test against o, are skipped.
        while (true)
        {
            BigNumber2 x4 = BigNumber2.anvw(modulus.anwa());
            if (x4.anwc(modulus) >= 0)
            {
                continue;
            }
            if (!ReduceModulo(x4.anwk(x4).anwn(fourA)).anvv(u, modulus).Equals(o))
            {
                continue;
            }

            BigNumber2[] pair = LucasSequence(x4, a, d);
            BigNumber2 uh = pair[0];
            BigNumber2 w = pair[1];

            if (ModularProduct(w, w).Equals(fourA))
            {
                // A w whose square equals fourA gives the result through HalveModulo.
                return new BinaryCurvePoint2(modulus, residue, HalveModulo(w));
            }

            // A uh equal to anva or to o means this candidate says nothing, so another one is
            // tried; any other uh returns null.
            if (uh.Equals(BigNumber2.anva) || uh.Equals(o))
            {
                continue;
            }

            return null;
        }
    }

    private FieldElement2 CheckRoot(FieldElement2 p)
    {
        // Accepts p only when p.Twice(), which multiplies p's value by itself, matches this
        // instance by lll.
        if (p.Twice().lll(this))
        {
            return p;
        }
        return null;
    }

    /// <summary>
    /// Walks the bits of k from anwa()-1 down to just above anwn(), choosing one of two update
    /// rules per bit with k.anvz(j). It then does one combining step and anwn() repeated steps, and
    /// returns {uh, vl}. Every step is reduced through ModularProduct or ReduceModulo.
    /// </summary>
    private BigNumber2[] LucasSequence(BigNumber2 p, BigNumber2 q, BigNumber2 k)
    {
        int bits = k.anwa();
        int lowestSetBit = k.anwn();
        BigNumber2 uh = BigNumber2.anva, vl = BigNumber2.anvb, vh = p, ql = BigNumber2.anva, qh = BigNumber2.anva;
        for (int j = bits - 1; j >= lowestSetBit + 1; --j)
        {
            ql = ModularProduct(ql, qh);
            if (k.anvz(j))
            {
                qh = ModularProduct(ql, q);
                uh = ModularProduct(uh, vh);
                vl = ReduceModulo(vh.anwk(vl).anwn(p.anwk(ql)));
                vh = ReduceModulo(vh.anwk(vh).anwn(qh.anwk(1)));
            }
            else
            {
                qh = ql;
                uh = ReduceModulo(uh.anwk(vl).anwn(ql));
                vh = ReduceModulo(vh.anwk(vl).anwn(p.anwk(ql)));
                vl = ReduceModulo(vl.anwk(vl).anwn(ql.anwk(1)));
            }
        }

        ql = ModularProduct(ql, qh);
        qh = ModularProduct(ql, q);
        uh = ReduceModulo(uh.anwk(vl).anwn(ql));
        vl = ReduceModulo(vh.anwk(vl).anwn(p.anwk(ql)));
        ql = ModularProduct(ql, qh);
        for (int i = 1; i <= lowestSetBit; ++i)
        {
            uh = ModularProduct(uh, vl);
            vl = ReduceModulo(vl.anwk(vl).anwn(ql.anwk(1)));
            ql = ModularProduct(ql, ql);
        }

        return new BigNumber2[] { uh, vl };
    }

    /// <summary>
    /// Subtracts the modulus at most once, so the inputs must be small enough for one subtraction
    /// to bring the result below it.
    /// </summary>
    protected BigNumber2 MultiplyReduced(BigNumber2 b, BigNumber2 x)
    {
        BigNumber2 r = b.anvv(x);
        if (r.anwc(this.modulus) >= 0)
        {
            r = r.anwn(this.modulus);
        }
        return r;
    }

    protected BigNumber2 DoubleReduced(BigNumber2 a)
    {
        BigNumber2 de = a.anwk(1);
        if (de.anwc(this.modulus) >= 0)
        {
            de = de.anwn(this.modulus);
        }
        return de;
    }

    protected BigNumber2 HalveReduced(BigNumber2 b)
    {
        // When b.anvz(0) holds, b is first replaced by modulus.anvv(b). HalveModulo does the same
        // with anwn.
        if (b.anvz(0))
        {
            b = this.modulus.anvv(b);
        }
        return b.anwl(1);
    }

    protected BigNumber2 HalveModulo(BigNumber2 b)
    {
        if (b.anvz(0))
        {
            b = this.modulus.anwn(b);
        }
        return b.anwl(1);
    }

    protected BigNumber2 InvertElement(BigNumber2 b)
    {
        int GF2Bits = this.FieldDegree;

        // Rounds the field degree up to whole 32-bit words: 255 and 256 give 8, and 257 gives 9.
        int length = (GF2Bits + 31) >> 5;

        uint[] p = ShiftOps.ypr(GF2Bits, modulus);
        uint[] x = ShiftOps.ypr(GF2Bits, b);

        uint[] f = ShiftOps.ypr(length);
        // atff fills f from p and x. The result is converted back at the same word length.
        ModularMath.atff(p, x, f);

        return ShiftOps.ypy(length, f);
    }

    protected BigNumber2 ModularProduct(BigNumber2 x, BigNumber2 y)
    {
        BigNumber2 aTimesB = this.ReduceModulo(x.anwk(y));
        return aTimesB;
    }

    protected BigNumber2 ReduceModulo(BigNumber2 x)
    {
        if (this.residue == null)
        {
            // With no residue, reduction is delegated entirely to anwa(modulus).
            return x.anwa(this.modulus);
        }

        bool negative = x.anwl() < 0;

        // The sign is removed here. A nonzero result is mirrored through modulus.anwn at the end,
        // and zero stays zero.
        if (negative)
        {
            x = x.anvv();
        }

        int rlength = modulus.anwa();

        if (this.residue.anwl() > 0)
        {
            BigNumber2 uhighMask = BigNumber2.anva.anwk(rlength);
            // When the residue equals anva, the multiply by the residue is skipped while folding.
            bool smallConst = this.residue.Equals(BigNumber2.anva);

            // Folds the part above rlength down until the width is at most rlength + 1. The final
            // loop then finishes the reduction.
            while (x.anwa() > rlength + 1)
            {
                BigNumber2 xuhigh = x.anwl(rlength);
                BigNumber2 xuhighprod = x.anwl(uhighMask);

                if (!smallConst)
                {
                    xuhigh = xuhigh.anwk(this.residue);
                }

                x = xuhigh.anvv(xuhighprod);
            }
        }
        else
        {
            // The width rounded within a 32-bit word: rlength 256 gives 32, 255 gives 31, and 33
            // gives 1.
            int numBitsToSet = ((rlength - 1) & 31) + 1;
            BigNumber2 uint32Mask = this.residue.anwd().anwk(x.anwl(rlength - numBitsToSet)).anwl(rlength + numBitsToSet).anwk(this.modulus);
            BigNumber2 highMask = BigNumber2.anva.anwk(rlength + numBitsToSet);

            uint32Mask = uint32Mask.anwl(highMask);
            x = x.anwl(highMask);

            x = x.anwn(uint32Mask);

            if (x.anwl() < 0)
            {
                x = x.anvv(highMask);
            }
        }

        // Repeated subtraction guarantees the returned value compares below the modulus.
        while (x.anwc(modulus) >= 0)
        {
            x = x.anwn(modulus);
        }

        if (negative && x.anwl() != 0)
        {
            x = modulus.anwn(x);
        }

        return x;
    }

    protected BigNumber2 AddModulo(BigNumber2 x, BigNumber2 y)
    {
        BigNumber2 z = x.anwn(y);
        // A negative difference gets the modulus added back once.
        if (z.anwl() < 0)
        {
            z = z.anvv(modulus);
        }
        return z;
    }

    public override bool Equals(object obj)
    {
        BinaryCurvePoint2 b;

        if (obj == this)
        {
            return true;
        }
        // Any object that is not a BinaryCurvePoint2, including null, is unequal.
        if ((b = (obj as BinaryCurvePoint2)) == null)
        {
            return false;
        }

        return this.IsSamePoint(b);
    }

    public bool IsSamePoint(BinaryCurvePoint2 b)
    {
        // Moduli are compared first, and only matching ones fall through to the base comparison
        // lll.
        if (!this.modulus.Equals(b.modulus))
        {
            return false;
        }
        return base.lll(b);
    }

    public override int GetHashCode()
    {
        // Combines the modulus hash with the base hash.
        return (this.modulus.GetHashCode()) ^ base.GetHashCode();
    }
}
