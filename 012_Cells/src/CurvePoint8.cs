internal sealed partial class CurvePoint8 : NumericBase
{
    /// <summary>
    /// Builds a new point from this point's affine x and y, passing a null curve context to the
    /// constructor.
    /// </summary>
    protected override IPoint CreateCopy()
    {
        FieldContext curve = null;
        CurvePoint8 source = this;
        FieldElement2 x = source.AffineX();
        return new CurvePoint8(curve, x, source.AffineY());
    }
    /// <summary>
    /// Returns the stored second coordinate directly for infinity or a zero x. Otherwise it
    /// computes (lambda + x) times x and divides by z unless z is one.
    /// </summary>
    public override FieldElement2 Cofactor()
    {
        FieldElement2 x = RawX();
        FieldElement2 lambda = RawY();
        if (IsInfinity() || x.IsZero())
        {
            return lambda;
        }
        FieldElement2 y = lambda.Add(x).Multiply(x);
        FieldElement2 z = RawZ()[0];
        if (!z.IsOne())
        {
            y = y.Divide(z);
        }
        return y;
    }
    /// <summary>
    /// Reports true when the lowest bit of the stored second coordinate differs from that of x. A
    /// zero x always gives false.
    /// </summary>
    protected internal override bool HasDistinctY()
    {
        FieldElement2 x = RawX();
        if (x.IsZero())
        {
            return false;
        }
        return !(RawY().TestBitZero() == x.TestBitZero());
    }
    /// <summary>
    /// Adds in projective form with one z per point. Each point's values are multiplied by the
    /// other point's z so both share a denominator, and a and b then detect equal or opposite
    /// points before the sum is built.
    /// </summary>
    public override IPoint Add(IPoint other)
    {
        if (IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return this;
        }
        FieldContext curve = GetCurve();
        FieldElement2 x1 = RawX();
        FieldElement2 x2 = other.RawX();
        // When this point has a zero x, the operands are swapped so the mixed branch below sees
        // that point as other. Two zero-x points sum to infinity.
        if (x1.IsZero())
        {
            if (x2.IsZero())
            {
                return curve.GetInfinity();
            }
            return other.Add(this);
        }
        FieldElement2 l1 = RawY();
        FieldElement2 z1 = RawZ()[0];
        FieldElement2 l2 = other.RawY();
        FieldElement2 z2 = other.RawZ()[0];
        bool z1IsOne = z1.IsOne();
        FieldElement2 u2 = x2;
        FieldElement2 s2 = l2;
        // Skipping the multiplication when z is one yields the same values with fewer field
        // operations.
        if (!z1IsOne)
        {
            u2 = u2.Multiply(z1);
            s2 = s2.Multiply(z1);
        }
        bool z2IsOne = z2.IsOne();
        FieldElement2 u1 = x1;
        FieldElement2 s1 = l1;
        if (!z2IsOne)
        {
            u1 = u1.Multiply(z2);
            s1 = s1.Multiply(z2);
        }
        FieldElement2 a = s1.Add(s2);
        FieldElement2 b = u1.Add(u2);
        // A zero b means the scaled x values match. If a is also zero the points are equal and the
        // result is the doubled point; otherwise the result is infinity.
        if (b.IsZero())
        {
            if (a.IsZero())
            {
                return Double();
            }
            return curve.GetInfinity();
        }
        FieldElement2 x3;
        FieldElement2 l3;
        FieldElement2 z3;
        // When other has a zero x, its stored second coordinate is used as its y. This point is
        // normalized, the sum is formed affinely with slope (y1 + y2) / x1, and z is set to one.
        if (x2.IsZero())
        {
            IPoint normalized = Normalize();
            x1 = normalized.X();
            FieldElement2 y1 = normalized.Cofactor();
            FieldElement2 slope = y1.Add(l2).Divide(x1);
            x3 = slope.Square().Add(slope).Add(x1).Add(curve.GetA());
            // A zero result x yields the point whose y is the square root of the curve's B
            // coefficient, built in affine form.
            if (x3.IsZero())
            {
                return new CurvePoint8(curve, x3, curve.GetB().Sqrt(), IsCompressed());
            }
            l3 = slope.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
            z3 = curve.CreateElement(BigNumber2.One);
        }
        else
        {
            b = b.Square();
            FieldElement2 au1 = a.Multiply(u1);
            FieldElement2 au2 = a.Multiply(u2);
            x3 = au1.Multiply(au2);
            // The same zero-x result as in the mixed branch.
            if (x3.IsZero())
            {
                return new CurvePoint8(curve, x3, curve.GetB().Sqrt(), IsCompressed());
            }
            FieldElement2 abz2 = a.Multiply(b);
            if (!z2IsOne)
            {
                abz2 = abz2.Multiply(z2);
            }
            l3 = au2.Add(b).SquarePlusProduct(abz2, l1.Add(z1));
            z3 = abz2;
            if (!z1IsOne)
            {
                z3 = z3.Multiply(z1);
            }
        }
        return new CurvePoint8(curve, x3, l3, new FieldElement2[] { z3 }, IsCompressed());
    }
    /// <summary>
    /// Doubles in the same projective form: t = lambda² + lambda·z + a·z² gives x3 = t² and z3 =
    /// t·z². The z-is-one shortcuts skip the multiplications by z.
    /// </summary>
    public override IPoint Double()
    {
        if (IsInfinity())
        {
            return this;
        }
        FieldContext curve = GetCurve();
        FieldElement2 x1 = RawX();
        // A zero-x point doubles to infinity.
        if (x1.IsZero())
        {
            return curve.GetInfinity();
        }
        FieldElement2 l1 = RawY();
        FieldElement2 z1 = RawZ()[0];
        bool z1IsOne = z1.IsOne();
        FieldElement2 l1z1 = z1IsOne ? l1 : l1.Multiply(z1);
        FieldElement2 z1Sq = z1IsOne ? z1 : z1.Square();
        FieldElement2 curveA = curve.GetA();
        FieldElement2 az1Sq = z1IsOne ? curveA : curveA.Multiply(z1Sq);
        FieldElement2 t = l1.Square().Add(l1z1).Add(az1Sq);
        if (t.IsZero())
        {
            return new CurvePoint8(curve, t, curve.GetB().Sqrt(), IsCompressed());
        }
        FieldElement2 x3 = t.Square();
        FieldElement2 z3 = z1IsOne ? t : t.Multiply(z1Sq);
        FieldElement2 l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SquarePlusProduct(t, l1z1).Add(x3).Add(z3);
        return new CurvePoint8(curve, x3, l3, new FieldElement2[] { z3 }, IsCompressed());
    }
    /// <summary>
    /// Computes twice this point plus other. If other is infinity it returns the doubled point. If
    /// other has a zero x or a z other than one, it falls back to Double().Add(other), because the
    /// direct formula below needs other with a z of one.
    /// </summary>
    public override IPoint Subtract(IPoint other)
    {
        if (IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return Double();
        }
        FieldContext curve = GetCurve();
        FieldElement2 x1 = RawX();
        // A zero-x point doubles to infinity, so the result is just other.
        if (x1.IsZero())
        {
            return other;
        }
        FieldElement2 x2 = other.RawX();
        FieldElement2 z2 = other.RawZ()[0];
        if (x2.IsZero() || !z2.IsOne())
        {
            return Double().Add(other);
        }
        FieldElement2 l1 = RawY();
        FieldElement2 z1 = RawZ()[0];
        FieldElement2 l2 = other.RawY();
        FieldElement2 x1Sq = x1.Square();
        FieldElement2 l1Sq = l1.Square();
        FieldElement2 z1Sq = z1.Square();
        FieldElement2 l1z1 = l1.Multiply(z1);
        FieldElement2 t = curve.GetA().Multiply(z1Sq).Add(l1Sq).Add(l1z1);
        FieldElement2 l2PlusOne = l2.AddOne();
        FieldElement2 a = curve.GetA().Add(l2PlusOne).Multiply(z1Sq).Add(l1Sq).MultiplyPlusProduct(t, x1Sq, z1Sq);
        FieldElement2 x2z1Sq = x2.Multiply(z1Sq);
        FieldElement2 b = x2z1Sq.Add(t).Square();
        // If both b and a are zero the result is other doubled; if only b is zero the result is
        // infinity.
        if (b.IsZero())
        {
            if (a.IsZero())
            {
                return other.Double();
            }
            return curve.GetInfinity();
        }
        if (a.IsZero())
        {
            return new CurvePoint8(curve, a, curve.GetB().Sqrt(), IsCompressed());
        }
        FieldElement2 x3 = a.Square().Multiply(x2z1Sq);
        FieldElement2 z3 = a.Multiply(b).Multiply(z1Sq);
        FieldElement2 l3 = a.Add(b).Square().MultiplyPlusProduct(t, l2PlusOne, z3);
        return new CurvePoint8(curve, x3, l3, new FieldElement2[] { z3 }, IsCompressed());
    }
    /// <summary>
    /// Negation keeps x and z and adds z to lambda. Infinity and zero-x points are returned
    /// unchanged.
    /// </summary>
    public override IPoint Negate()
    {
        if (IsInfinity())
        {
            return this;
        }
        FieldElement2 x = RawX();
        if (x.IsZero())
        {
            return this;
        }
        FieldElement2 lambda = RawY();
        FieldElement2 z = RawZ()[0];
        return new CurvePoint8(GetCurve(), x, lambda.Add(z), new FieldElement2[] { z }, IsCompressed());
    }
}
