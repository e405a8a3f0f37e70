/// <summary>
/// Holds an elliptic-curve point as X, a second coordinate L and a single Z element, and implements
/// addition, doubling, a combined step with a point whose Z is one, negation, and recovery of y.
/// Empty operands act as the identity. The point with X zero is handled separately throughout: it
/// is its own negative, it doubles to infinity, and any result that lands on X zero is rebuilt with
/// the square root of the curve's B as its second coordinate. Add works on generic FieldElement
/// values, while DoublePoint and AddAffine cast to LimbFieldElement and compute on raw limb arrays
/// through FieldArithmetic, using an extended-length scratch array.
/// </summary>
internal sealed class EcPointProjective : BaseRatio
{
    internal EcPointProjective(CurveContext context, FieldElement x, FieldElement y) : base(context, x, y)
    {
    }

    internal EcPointProjective(CurveContext context, FieldElement x, FieldElement y, FieldElement[] zs) : base(context, x, y, zs)
    {
    }

    protected override Operand CreateCopy()
    {
        // The copy gets a null context and no Z array, and is built from the checked first and
        // second coordinates.
        return new EcPointProjective(null, GetFirstChecked(), GetSecondChecked());
    }

    public override FieldElement AffineX()
    {
        FieldElement x = PeekFirst();
        FieldElement l = PeekSecond();
        // At infinity or when X is zero, the stored second coordinate is returned as is; otherwise
        // y is (L + X)·X, divided by Z unless Z is one.
        if (IsEmpty() || x.IsZero())
            return l;

        FieldElement y = l.Add(x).Multiply(x);
        FieldElement z = PeekElements()[0];
        if (!z.IsOne())
            y = y.Divide(z);
        return y;
    }

    protected internal override bool IsNegative()
    {
        FieldElement x = PeekFirst();
        if (x.IsZero())
            return false;

        // The sign compares the lowest bit of L with that of X, so a point with X zero is never
        // negative.
        return PeekSecond().TestBitZero() != x.TestBitZero();
    }

    public override Operand Add(Operand other)
    {
        if (IsEmpty())
            return other;

        if (other.IsEmpty())
            return this;

        CurveContext curve = GetContext();

        FieldElement x1 = PeekFirst();
        FieldElement x2 = other.PeekFirst();

        if (x1.IsZero())
        {
            // Both X values zero means both operands are the X-zero point, and their sum is
            // infinity.
            if (x2.IsZero())
                return curve.GetInfinity();

            return other.Multiply(this);
        }

        FieldElement l1 = PeekSecond();
        FieldElement z1 = PeekElements()[0];
        FieldElement l2 = other.PeekSecond();
        FieldElement z2 = other.PeekElements()[0];

        bool z1IsOne = z1.IsOne();
        // Cross-multiplying by the other point's Z gives a common denominator: U2 = X2·Z1, S2 =
        // L2·Z1, U1 = X1·Z2, S1 = L1·Z2. Multiplications by a Z of one are skipped.
        FieldElement u2 = x2;
        FieldElement s2 = l2;
        if (!z1IsOne)
        {
            u2 = u2.Multiply(z1);
            s2 = s2.Multiply(z1);
        }

        bool z2IsOne = z2.IsOne();
        FieldElement u1 = x1;
        FieldElement s1 = l1;
        if (!z2IsOne)
        {
            u1 = u1.Multiply(z2);
            s1 = s1.Multiply(z2);
        }

        FieldElement a = s1.Add(s2);
        FieldElement b = u1.Add(u2);

        // B zero means the scaled X values are equal. If A is zero as well the points coincide and
        // are doubled; otherwise they are negatives of each other and sum to infinity.
        if (b.IsZero())
        {
            if (a.IsZero())
                return DoublePoint();

            return curve.GetInfinity();
        }

        FieldElement x3, l3, z3;
        // When the other point has X zero, this point is normalized and the sum is computed from
        // affine values, taking the other's second coordinate directly as its y.
        if (x2.IsZero())
        {
            Operand p = Normalize();
            x1 = p.GetFirstRaw();
            FieldElement y1 = p.GetSecondRaw();

            FieldElement y2 = l2;
            FieldElement l = y1.Add(y2).Divide(x1);

            x3 = l.Square().Add(l).Add(x1).AddOne();
            // An X3 of zero is rebuilt as the X-zero point, with the square root of B.
            if (x3.IsZero())
                return new EcPointProjective(curve, x3, curve.GetCoefficientB().Sqrt());

            FieldElement y3 = l.Multiply(x1.Add(x3)).Add(x3).Add(y1);
            l3 = y3.Divide(x3).Add(x3);
            // The result of this branch always has Z equal to one.
            z3 = curve.CreateElement(BigNumber.One);
        }
        else
        {
            // General case: with B squared, X3 = A·U1·A·U2, Z3 = A·B·Z2·Z1, and L3 =
            // SquarePlusProduct of (A·U2 + B) with (A·B·Z2, L1 + Z1). Again, a zero X3 gives the
            // X-zero point.
            b = b.Square();

            FieldElement au1 = a.Multiply(u1);
            FieldElement au2 = a.Multiply(u2);

            x3 = au1.Multiply(au2);
            if (x3.IsZero())
                return new EcPointProjective(curve, x3, curve.GetCoefficientB().Sqrt());

            FieldElement abz2 = a.Multiply(b);
            if (!z2IsOne)
                abz2 = abz2.Multiply(z2);

            l3 = au2.Add(b).SquarePlusProduct(abz2, l1.Add(z1));

            z3 = abz2;
            if (!z1IsOne)
                z3 = z3.Multiply(z1);
        }

        return new EcPointProjective(curve, x3, l3, new FieldElement[] { z3 });
    }

    public override Operand DoublePoint()
    {
        if (IsEmpty())
            return this;

        CurveContext curve = GetContext();

        LimbFieldElement x1 = (LimbFieldElement)PeekFirst();
        if (x1.IsZero())
            return curve.GetInfinity();

        LimbFieldElement l1 = (LimbFieldElement)PeekSecond();
        LimbFieldElement z1 = (LimbFieldElement)PeekElements()[0];

        // tt has extended length and collects intermediate sums that are finally taken into l3.
        ulong[] tt = ArrayUtil.CreateExtended();
        ulong[] x3 = ArrayUtil.Create();
        ulong[] l3 = ArrayUtil.Create();
        ulong[] z3 = ArrayUtil.Create();

        // With Z1 equal to one, T is formed in z3 from L1² plus L1 and Z1, and a zero T gives the
        // X-zero point. X3 = T², and tt gathers X1² plus a T·L1 product.
        if (z1.IsOne())
        {
            FieldArithmetic.Square(l1.Limbs, z3);
            FieldArithmetic.AddTo(l1.Limbs, z1.Limbs, z3);

            if (ArrayUtil.IsZero(z3))
                return new EcPointProjective(curve, new LimbFieldElement(z3), curve.GetCoefficientB().Sqrt());

            FieldArithmetic.Square(z3, x3);
            FieldArithmetic.SquareExt(x1.Limbs, tt);
            FieldArithmetic.Accumulate(z3, l1.Limbs, tt);
        }
        else
        {
            // General case: T = L1² + L1·Z1 + Z1², Z3 = T·Z1², tt gathers (X1·Z1)² + T·L1·Z1, and
            // X3 = T².
            ulong[] l1z1 = ArrayUtil.Create();
            FieldArithmetic.Multiply(l1.Limbs, z1.Limbs, l1z1);
            FieldArithmetic.Square(z1.Limbs, tt);
            FieldArithmetic.Square(l1.Limbs, x3);
            FieldArithmetic.AddTo(l1z1, tt, x3);

            if (ArrayUtil.IsZero(x3))
                return new EcPointProjective(curve, new LimbFieldElement(x3), curve.GetCoefficientB().Sqrt());

            FieldArithmetic.Multiply(x3, tt, z3);
            FieldArithmetic.Multiply(x1.Limbs, z1.Limbs, tt);
            FieldArithmetic.SquareExt(tt, tt);
            FieldArithmetic.Accumulate(x3, l1z1, tt);
            FieldArithmetic.Square(x3, x3);
        }

        // L3 is the accumulated tt plus X3 and Z3.
        FieldArithmetic.Accumulate(tt, l3);
        FieldArithmetic.AddTo(x3, z3, l3);

        return new EcPointProjective(curve, new LimbFieldElement(x3), new LimbFieldElement(l3),
            new FieldElement[] { new LimbFieldElement(z3) });
    }

    public override Operand AddAffine(Operand other)
    {
        if (IsEmpty())
            return other;

        // An empty other gives this point doubled, and an X1 of zero gives other unchanged.
        if (other.IsEmpty())
            return DoublePoint();

        CurveContext curve = GetContext();

        LimbFieldElement x1 = (LimbFieldElement)PeekFirst();
        if (x1.IsZero())
            return other;

        LimbFieldElement x2 = (LimbFieldElement)other.PeekFirst();
        LimbFieldElement z2 = (LimbFieldElement)other.PeekElements()[0];
        // The limb formula needs other to have a nonzero X and a Z of one. In any other case the
        // result is DoublePoint() combined with other through Multiply.
        if (x2.IsZero() || !z2.IsOne())
            return DoublePoint().Multiply(other);

        LimbFieldElement l1 = (LimbFieldElement)PeekSecond();
        LimbFieldElement z1 = (LimbFieldElement)PeekElements()[0];
        LimbFieldElement l2 = (LimbFieldElement)other.PeekSecond();

        ulong[] tt = ArrayUtil.CreateExtended();
        ulong[] a = ArrayUtil.Create();
        ulong[] l1Sq = ArrayUtil.Create();
        ulong[] z1Sq = ArrayUtil.Create();
        ulong[] t = ArrayUtil.Create();
        ulong[] b = ArrayUtil.Create();

        // With T = L1² + L1·Z1 + Z1²: A = X1²·Z1² + T·(L1² + L2·Z1²) and B = (T + X2·Z1²)². The
        // buffers are reused, so l1Sq and z1Sq hold other values afterwards.
        FieldArithmetic.Square(x1.Limbs, a);
        FieldArithmetic.Square(l1.Limbs, l1Sq);
        FieldArithmetic.Square(z1.Limbs, z1Sq);
        FieldArithmetic.Multiply(l1.Limbs, z1.Limbs, t);
        FieldArithmetic.AddTo(l1Sq, z1Sq, t);
        FieldArithmetic.MultiplyExt(a, z1Sq, tt);
        FieldArithmetic.Multiply(l2.Limbs, z1Sq, a);
        FieldArithmetic.AddTo(l1Sq, a);
        FieldArithmetic.Accumulate(t, a, tt);
        FieldArithmetic.Accumulate(tt, a);
        FieldArithmetic.Multiply(x2.Limbs, z1Sq, l1Sq);
        FieldArithmetic.Add(t, l1Sq, b);
        FieldArithmetic.Square(b, b);

        // If both B and A are zero, the result is other.Next(); if only B is zero, the result is
        // infinity.
        if (ArrayUtil.IsZero(b))
        {
            if (ArrayUtil.IsZero(a))
                return other.Next();

            return curve.GetInfinity();
        }

        if (ArrayUtil.IsZero(a))
            return new EcPointProjective(curve, new LimbFieldElement(a), curve.GetCoefficientB().Sqrt());

        // X3 = A²·X2·Z1² reuses l1Sq, Z3 = Z1²·A·B reuses z1Sq, and L3 = T·(A + B)² + L2·Z3 + Z3
        // reuses a.
        ulong[] x3 = l1Sq;
        FieldArithmetic.Square(a, tt);
        FieldArithmetic.Multiply(x3, tt, x3);

        ulong[] z3 = z1Sq;
        FieldArithmetic.Multiply(z3, a, z3);
        FieldArithmetic.Multiply(z3, b, z3);

        ulong[] l3 = a;
        FieldArithmetic.AddTo(b, l3);
        FieldArithmetic.Square(l3, l3);
        FieldArithmetic.MultiplyExt(l3, t, tt);
        FieldArithmetic.Accumulate(l2.Limbs, z3, tt);
        FieldArithmetic.Accumulate(tt, l3);
        FieldArithmetic.AddTo(z3, l3);

        return new EcPointProjective(curve, new LimbFieldElement(x3), new LimbFieldElement(l3),
            new FieldElement[] { new LimbFieldElement(z3) });
    }

    public override Operand Negate()
    {
        if (IsEmpty())
            return this;

        // The X-zero point is returned unchanged; for any other point, X and Z are kept and L
        // becomes L + Z.
        FieldElement x = PeekFirst();
        if (x.IsZero())
            return this;

        FieldElement l = PeekSecond();
        FieldElement z = PeekElements()[0];
        return new EcPointProjective(GetContext(), x, l.Add(z), new FieldElement[] { z });
    }
}
