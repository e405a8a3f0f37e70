/// <summary>
/// Elliptic-curve point arithmetic over a prime field in Jacobian coordinates (x, y, z), with field
/// values held as uint limb arrays. Combine adds two points: it returns the other point when either
/// one is at infinity, doubles when the points are equal, and gives infinity for opposite points.
/// Complement doubles a point using 3x² as the slope numerator, so the curve's a coefficient is
/// taken as zero. Difference returns 2·this + other, Normalize returns 3·this, and CloneSet negates
/// y. Multiplications by a z equal to one are skipped, and scratch arrays are reused, so the order
/// of field calls matters.
/// </summary>
internal sealed class SuppressedBitset : CurvePointBase
{
    internal SuppressedBitset(CurveContext curve, IFieldElement x, IFieldElement y)
        : base(curve, x, y)
    {
    }

    internal SuppressedBitset(CurveContext curve, IFieldElement x, IFieldElement y, IFieldElement[] zs)
        : base(curve, x, y, zs)
    {
    }

    protected override TreeNode4 CreateEmpty()
    {
        return new SuppressedBitset(null, GetAffineX(), GetAffineY());
    }

    public override TreeNode4 Combine(TreeNode4 other)
    {
        if (IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return this;
        }
        if (ReferenceEquals(this, other))
        {
            return Complement();
        }

        CurveContext curve = GetCurve();
        PrimeFieldElement x1 = (PrimeFieldElement)GetRawX();
        PrimeFieldElement y1 = (PrimeFieldElement)GetRawY();
        PrimeFieldElement x2 = (PrimeFieldElement)other.GetRawX();
        PrimeFieldElement y2 = (PrimeFieldElement)other.GetRawY();
        PrimeFieldElement z1 = (PrimeFieldElement)GetRawZs()[0];
        PrimeFieldElement z2 = (PrimeFieldElement)other.GetRawZs()[0];

        uint[] extended = NatMath.CreateExt();
        uint[] t2 = NatMath.Create();
        uint[] t3 = NatMath.Create();
        uint[] t4 = NatMath.Create();

        bool z1IsOne = z1.IsOne();
        uint[] u2, s2;
        if (z1IsOne)
        {
            u2 = x2.Limbs;
            s2 = y2.Limbs;
        }
        else
        {
            s2 = t3;
            FieldMath.Square(z1.Limbs, s2);
            u2 = t2;
            FieldMath.Multiply(s2, x2.Limbs, u2);
            FieldMath.Multiply(s2, z1.Limbs, s2);
            FieldMath.Multiply(s2, y2.Limbs, s2);
        }

        bool z2IsOne = z2.IsOne();
        uint[] u1, s1;
        if (z2IsOne)
        {
            u1 = x1.Limbs;
            s1 = y1.Limbs;
        }
        else
        {
            s1 = t4;
            FieldMath.Square(z2.Limbs, s1);
            u1 = extended;
            FieldMath.Multiply(s1, x1.Limbs, u1);
            FieldMath.Multiply(s1, z2.Limbs, s1);
            FieldMath.Multiply(s1, y1.Limbs, s1);
        }

        uint[] h = NatMath.Create();
        FieldMath.Subtract(u1, u2, h);
        uint[] r = t2;
        FieldMath.Subtract(s1, s2, r);

        if (NatMath.IsZero(h))
        {
            if (NatMath.IsZero(r))
            {
                return Complement();
            }
            return curve.GetInfinity();
        }

        uint[] hSquared = t3;
        FieldMath.Square(h, hSquared);
        uint[] g = NatMath.Create();
        FieldMath.Multiply(hSquared, h, g);
        uint[] v = t3;
        FieldMath.Multiply(hSquared, u1, v);

        FieldMath.Negate(g, g);
        NatMath.MultiplyFull(s1, g, extended);
        FieldMath.Reduce32(NatMath.AddBothTo(v, v, g), g);

        PrimeFieldElement x3 = new PrimeFieldElement(t4);
        FieldMath.Square(r, x3.Limbs);
        FieldMath.Subtract(x3.Limbs, g, x3.Limbs);

        PrimeFieldElement y3 = new PrimeFieldElement(g);
        FieldMath.Subtract(v, x3.Limbs, y3.Limbs);
        FieldMath.MultiplyAddToExt(y3.Limbs, r, extended);
        FieldMath.Reduce(extended, y3.Limbs);

        PrimeFieldElement z3 = new PrimeFieldElement(h);
        if (!z1IsOne)
        {
            FieldMath.Multiply(z3.Limbs, z1.Limbs, z3.Limbs);
        }
        if (!z2IsOne)
        {
            FieldMath.Multiply(z3.Limbs, z2.Limbs, z3.Limbs);
        }

        IFieldElement[] zs = new IFieldElement[] { z3 };
        return new SuppressedBitset(curve, x3, y3, zs);
    }

    public override TreeNode4 Complement()
    {
        if (IsInfinity())
        {
            return this;
        }

        CurveContext curve = GetCurve();
        PrimeFieldElement y1 = (PrimeFieldElement)GetRawY();
        if (y1.IsZero())
        {
            return curve.GetInfinity();
        }

        PrimeFieldElement x1 = (PrimeFieldElement)GetRawX();
        PrimeFieldElement z1 = (PrimeFieldElement)GetRawZs()[0];

        uint[] y1Squared = NatMath.Create();
        FieldMath.Square(y1.Limbs, y1Squared);

        uint[] t = NatMath.Create();
        FieldMath.Square(y1Squared, t);

        uint[] m = NatMath.Create();
        FieldMath.Square(x1.Limbs, m);
        FieldMath.Reduce32(NatMath.AddBothTo(m, m, m), m);

        uint[] s = y1Squared;
        FieldMath.Multiply(y1Squared, x1.Limbs, s);
        FieldMath.Reduce32(ArrayOps.ShiftUpBits(5, s, 2, 0u), s);

        uint[] t1 = NatMath.Create();
        FieldMath.Reduce32(ArrayOps.ShiftUpBitsInto(5, t, 3, 0u, t1), t1);

        PrimeFieldElement x3 = new PrimeFieldElement(t);
        FieldMath.Square(m, x3.Limbs);
        FieldMath.Subtract(x3.Limbs, s, x3.Limbs);
        FieldMath.Subtract(x3.Limbs, s, x3.Limbs);

        PrimeFieldElement y3 = new PrimeFieldElement(s);
        FieldMath.Subtract(s, x3.Limbs, y3.Limbs);
        FieldMath.Multiply(y3.Limbs, m, y3.Limbs);
        FieldMath.Subtract(y3.Limbs, t1, y3.Limbs);

        PrimeFieldElement z3 = new PrimeFieldElement(m);
        FieldMath.Twice(y1.Limbs, z3.Limbs);
        if (!z1.IsOne())
        {
            FieldMath.Multiply(z3.Limbs, z1.Limbs, z3.Limbs);
        }

        return new SuppressedBitset(curve, x3, y3, new IFieldElement[] { z3 });
    }

    public override TreeNode4 Difference(TreeNode4 other)
    {
        if (ReferenceEquals(this, other))
        {
            return Normalize();
        }
        if (IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return Complement();
        }
        if (GetRawY().IsZero())
        {
            return other;
        }
        return Complement().Combine(other);
    }

    public override TreeNode4 Normalize()
    {
        if (IsInfinity() || GetRawY().IsZero())
        {
            return this;
        }
        return Complement().Combine(this);
    }

    public override TreeNode4 CloneSet()
    {
        if (IsInfinity())
        {
            return this;
        }
        return new SuppressedBitset(GetCurve(), GetRawX(), GetRawY().Negate(), GetRawZs());
    }
}
