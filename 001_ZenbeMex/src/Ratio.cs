/// <summary>
/// Point arithmetic on a curve with coefficients A and B, where each point holds a first coordinate
/// X, a second coordinate L and one scale element Z. Multiply adds two points, Next doubles a
/// point, Compose returns twice this point plus another, and Negate flips a point's sign. Field
/// addition serves as subtraction, and the point with X zero has the second coordinate √B and is
/// its own negative. An empty point acts as the identity in every operation.
/// </summary>
internal sealed class Ratio : BaseRatio
{
    internal Ratio(CurveContext context, FieldElement first, FieldElement second)
        : base(context, first, second)
    {
    }

    internal Ratio(CurveContext context, FieldElement first, FieldElement second, FieldElement[] elements)
        : base(context, first, second, elements)
    {
    }

    /// <summary>
    /// Builds a copy from the checked coordinates with no curve context.
    /// </summary>
    protected override Operand ReduceToBase()
    {
        return new Ratio(null, GetFirstChecked(), GetSecondChecked());
    }

    /// <summary>
    /// Returns the stored second coordinate when the point is empty or X is zero. Otherwise it
    /// returns (L + X)·X, divided by Z unless Z is one, which converts L back to the plain second
    /// coordinate.
    /// </summary>
    public override FieldElement GetSecondRaw()
    {
        FieldElement first = PeekFirst();
        FieldElement second = PeekSecond();
        if (IsEmpty() || first.IsZero())
        {
            return second;
        }

        FieldElement result = second.Add(first).Multiply(first);
        FieldElement z = PeekElements()[0];
        if (!z.IsOne())
        {
            result = result.Divide(z);
        }

        return result;
    }

    /// <summary>
    /// Despite its name, this only compares bit zero of the second coordinate with bit zero of X.
    /// It returns true when they differ, and always false when X is zero.
    /// </summary>
    protected internal override bool IsZero()
    {
        FieldElement first = PeekFirst();
        if (first.IsZero())
        {
            return false;
        }

        return !(PeekSecond().TestBitZero() == first.TestBitZero());
    }

    public override Operand Multiply(Operand other)
    {
        if (IsEmpty())
        {
            return other;
        }

        if (other.IsEmpty())
        {
            return this;
        }

        CurveContext context = GetContext();
        FieldElement x1 = PeekFirst();
        FieldElement x2 = other.PeekFirst();
        // When this point has X zero, the sum is delegated to other.Multiply(this), so the main
        // formulas always run with a nonzero x1. If both X values are zero the result is infinity,
        // since that point is its own negative.
        if (x1.IsZero())
        {
            if (x2.IsZero())
            {
                return context.GetInfinity();
            }

            return other.Multiply(this);
        }

        FieldElement l1 = PeekSecond();
        FieldElement z1 = PeekElements()[0];
        FieldElement l2 = other.PeekSecond();
        FieldElement z2 = other.PeekElements()[0];
        bool z1IsOne = z1.IsOne();
        // Each point's X and L are scaled by the other point's Z, so both sides are compared on a
        // common scale. Multiplications by a Z of one are skipped.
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

        FieldElement sumS = s1.Add(s2);
        FieldElement sumU = u1.Add(u2);
        // Equal scaled X values give either the same point, which is doubled with Next, or a pair
        // of opposite points, which returns infinity. Which case applies depends on whether the
        // scaled L values also match.
        if (sumU.IsZero())
        {
            if (sumS.IsZero())
            {
                return Next();
            }

            return context.GetInfinity();
        }

        FieldElement x3;
        FieldElement l3;
        FieldElement z3;
        if (x2.IsZero())
        {
            // When the other point has X zero, this point is normalized and the sum is worked out
            // with an affine slope, giving a result with Z set to one.
            Operand normalized = Normalize();
            x1 = normalized.GetFirstRaw();
            FieldElement y1 = normalized.GetSecondRaw();
            FieldElement y2 = l2;
            FieldElement slope = y1.Add(y2).Divide(x1);
            x3 = slope.Square().Add(slope).Add(x1)
                             .Add(context.GetCoefficientA());
            // An X of zero in the result is returned as the fixed point (0, √B).
            if (x3.IsZero())
            {
                return new Ratio(context, x3, context.GetCoefficientB().Sqrt());
            }

            FieldElement y3 = slope.Multiply(x1.Add(x3)).Add(x3).Add(y1);
            l3 = y3.Divide(x3).Add(x3);
            z3 = context.CreateElement(BigNumber.One);
        }
        else
        {
            // In the projective case, x3 = (S·U1)·(S·U2), where S = s1 + s2 and U is the squared
            // sum of the scaled X values.
            sumU = sumU.Square();
            FieldElement productU1 = sumS.Multiply(u1);
            FieldElement productU2 = sumS.Multiply(u2);
            x3 = productU1.Multiply(productU2);
            if (x3.IsZero())
            {
                return new Ratio(context, x3, context.GetCoefficientB().Sqrt());
            }

            FieldElement scaled = sumS.Multiply(sumU);
            if (!z2IsOne)
            {
                scaled = scaled.Multiply(z2);
            }

            // L3 = S·U2 + U + scaled·(l1 + z1), and Z3 = scaled·z1, where scaled is S·U·z2.
            l3 = productU2.Add(sumU).AddProduct(scaled, l1.Add(z1));
            z3 = scaled;
            if (!z1IsOne)
            {
                z3 = z3.Multiply(z1);
            }
        }

        return new Ratio(context, x3, l3, new FieldElement[] { z3 });
    }

    /// <summary>
    /// Doubling: t = L² + L·Z + A·Z², x3 = t², z3 = t·Z², and the result is built from X·Z plus
    /// t·L·Z, plus x3 and z3.
    /// </summary>
    public override Operand Next()
    {
        if (IsEmpty())
        {
            return this;
        }

        CurveContext context = GetContext();
        FieldElement x1 = PeekFirst();
        if (x1.IsZero())
        {
            return context.GetInfinity();
        }

        FieldElement l1 = PeekSecond();
        FieldElement z1 = PeekElements()[0];
        bool z1IsOne = z1.IsOne();
        FieldElement l1z1 = (z1IsOne ? l1 : l1.Multiply(z1));
        FieldElement z1Squared = (z1IsOne ? z1 : z1.Square());
        FieldElement scaledA = (z1IsOne ? context.GetCoefficientA() : context.GetCoefficientA().Multiply(z1Squared));
        FieldElement t = l1.Square().Add(l1z1).Add(scaledA);
        // A zero t means the doubled point has X zero, so the fixed point (0, √B) is returned.
        if (t.IsZero())
        {
            return new Ratio(context, t, context.GetCoefficientB().Sqrt());
        }

        FieldElement x3 = t.Square();
        FieldElement z3 = (z1IsOne ? t : t.Multiply(z1Squared));
        FieldElement l3 = (z1IsOne ? x1 : x1.Multiply(z1)).AddProduct(t, l1z1).Add(x3).Add(z3);
        return new Ratio(context, x3, l3, new FieldElement[] { z3 });
    }

    /// <summary>
    /// Twice this point plus other, done in one step when other has Z equal to one. If other is
    /// empty, the result is just the doubled point.
    /// </summary>
    public override Operand Compose(Operand other)
    {
        if (IsEmpty())
        {
            return other;
        }

        if (other.IsEmpty())
        {
            return Next();
        }

        CurveContext context = GetContext();
        FieldElement x1 = PeekFirst();
        if (x1.IsZero())
        {
            return other;
        }

        FieldElement x2 = other.PeekFirst();
        FieldElement z2 = other.PeekElements()[0];
        // The combined formula needs other to have Z equal to one and a nonzero X. Otherwise the
        // code falls back to doubling and then adding.
        if (x2.IsZero() || !z2.IsOne())
        {
            return Next().Multiply(other);
        }

        FieldElement l1 = PeekSecond();
        FieldElement z1 = PeekElements()[0];
        FieldElement l2 = other.PeekSecond();
        FieldElement x1Squared = x1.Square();
        FieldElement l1Squared = l1.Square();
        FieldElement z1Squared = z1.Square();
        FieldElement l1z1 = l1.Multiply(z1);
        FieldElement t = context.GetCoefficientA().Multiply(z1Squared).Add(l1Squared)
                             .Add(l1z1);
        FieldElement l2PlusOne = l2.AddOne();
        FieldElement a = context.GetCoefficientA().Add(l2PlusOne).Multiply(z1Squared).Add(l1Squared)
                             .AddProduct(t, x1Squared, z1Squared);
        FieldElement x2z1Squared = x2.Multiply(z1Squared);
        FieldElement b = x2z1Squared.Add(t).Square();
        // b is zero when 2·this lands on the same X as other. The result is then other doubled if
        // a is also zero, and infinity if a is not.
        if (b.IsZero())
        {
            if (a.IsZero())
            {
                return other.Next();
            }

            return context.GetInfinity();
        }

        if (a.IsZero())
        {
            return new Ratio(context, a, context.GetCoefficientB().Sqrt());
        }

        // X3 = a²·x2·Z², Z3 = a·b·Z², L3 = (a + b)² + t·(l2 + 1)·Z3.
        FieldElement x3 = a.Square().Multiply(x2z1Squared);
        FieldElement z3 = a.Multiply(b).Multiply(z1Squared);
        FieldElement l3 = a.Add(b).Square().AddProduct(t, l2PlusOne, z3);
        return new Ratio(context, x3, l3, new FieldElement[] { z3 });
    }

    public override Operand Negate()
    {
        if (IsEmpty())
        {
            return this;
        }

        FieldElement first = PeekFirst();
        if (first.IsZero())
        {
            return this;
        }

        FieldElement second = PeekSecond();
        FieldElement z = PeekElements()[0];
        // Negation keeps X and Z and adds Z to L. Points that are empty or have X zero are
        // returned unchanged.
        return new Ratio(GetContext(), first, second.Add(z), new FieldElement[] { z });
    }
}
