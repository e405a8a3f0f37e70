/*
 * Point operations for a curve point held as a raw x, a second coordinate and a single Z element,
 * with NumericBase supplying the accessors and the field context. When x is zero the second
 * coordinate holds y itself; otherwise GetNumerator derives y from it. Add is the general
 * combination and hands the case of two equal inputs to Reciprocal, which combines a point with
 * itself. Divide falls back to Reciprocal followed by Add, and uses its own combined formula only
 * when the other point has a non-zero x and a Z of one. New results built here carry this point's
 * IsCompressed flag.
 */
using System.Runtime.CompilerServices;

internal sealed partial class CipherEngine2 : NumericBase
{
    /// <summary>
    /// The copy is built from the affine x and y only, with no field context passed.
    /// </summary>
    protected override IPoint CreateCopy()
    {
        return new CipherEngine2(null, this.GetAffineX(), this.GetAffineY());
    }

    [SpecialName]
    public override FieldElement2 GetNumerator()
    {
        FieldElement2 x = this.GetRawX();
        FieldElement2 lambda = this.GetRawY();
        FieldElement2 result;
        if (this.IsEmpty() || x.IsZero())
        {
            result = lambda;
        }
        else
        {
            FieldElement2 product = lambda.Add(x).Multiply(x);
            FieldElement2 z = this.GetRawZ()[0];
            if (z.IsOne())
            {
                result = product;
            }
            else
            {
                result = product.Divide(z);
            }
        }

        return result;
    }

    [SpecialName]
    protected internal override bool IsSignDifferent()
    {
        // Compares only the lowest bits: with x of zero the answer is false; otherwise a second
        // coordinate ending in 1 and an x ending in 0, for example, differ and give true.
        FieldElement2 x = this.GetRawX();
        if (x.IsZero())
        {
            return false;
        }

        return !(this.GetRawY().TestBitZero() == x.TestBitZero());
    }

    public override IPoint Add(IPoint other)
    {
        // Empty operands leave the other one unchanged, so the empty point acts as the identity
        // for Add.
        if (this.IsEmpty())
        {
            return other;
        }

        if (other.IsEmpty())
        {
            return this;
        }

        FieldContext context = this.GetFieldContext();
        FieldElement2 x1 = this.GetRawX();
        FieldElement2 x2 = other.GetRawX();
        // Two points with x zero give infinity; if only this one has x zero, the operands are
        // swapped so the later x2-zero branch handles it.
        if (x1.IsZero())
        {
            if (x2.IsZero())
            {
                return context.GetInfinity();
            }
            return other.Add(this);
        }

        FieldElement2 l1 = this.GetRawY();
        FieldElement2 z1 = this.GetRawZ()[0];
        FieldElement2 l2 = other.GetRawY();
        FieldElement2 z2 = other.GetRawZ()[0];
        bool z1IsOne = z1.IsOne();
        FieldElement2 u2 = x2;
        FieldElement2 s2 = l2;
        // Each side is scaled by the other side's Z to reach a common denominator, and the
        // multiplications are skipped when that Z is one.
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

        FieldElement2 sumS = s1.Add(s2);
        FieldElement2 sumU = u1.Add(u2);
        // Scaled x values that sum to zero mean both inputs share x: if the scaled second
        // coordinates also sum to zero the inputs are treated as the same point and Reciprocal
        // handles them, otherwise the result is infinity.
        if (sumU.IsZero())
        {
            if (sumS.IsZero())
            {
                return this.Reciprocal();
            }
            return context.GetInfinity();
        }

        FieldElement2 x3;
        FieldElement2 l3;
        FieldElement2 z3;
        if (x2.IsZero())
        {
            // This point is normalized first so the affine formula can use its x and y directly;
            // the result then has Z of one.
            IPoint normalized = this.GetNormalized();
            x1 = normalized.GetX();
            FieldElement2 y1 = normalized.GetNumerator();
            FieldElement2 y2 = l2;
            FieldElement2 lambda = y1.Add(y2).Divide(x1);
            x3 = lambda.Square().Add(lambda).Add(x1).AddOne();
            // A zero x3 yields the special point whose x is zero and whose second coordinate is
            // the square root of the context's B.
            if (x3.IsZero())
            {
                return new CipherEngine2(context, x3, context.GetB().Sqrt(), this.IsCompressed());
            }
            l3 = lambda.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
            z3 = context.FromBigInteger(BigNumber2.One);
        }
        else
        {
            // Projective branch: x3 is sumS·u1 times sumS·u2, and Z3 is sumS·sumU² further
            // multiplied by each Z that is not one.
            sumU = sumU.Square();
            FieldElement2 product1 = sumS.Multiply(u1);
            FieldElement2 product2 = sumS.Multiply(u2);
            x3 = product1.Multiply(product2);
            if (x3.IsZero())
            {
                return new CipherEngine2(context, x3, context.GetB().Sqrt(), this.IsCompressed());
            }
            FieldElement2 scaled = sumS.Multiply(sumU);
            if (!z2IsOne)
            {
                scaled = scaled.Multiply(z2);
            }
            l3 = product2.Add(sumU).SquarePlusProduct(scaled, l1.Add(z1));
            z3 = scaled;
            if (!z1IsOne)
            {
                z3 = z3.Multiply(z1);
            }
        }

        return new CipherEngine2(context, x3, l3, new FieldElement2[]
		{
			z3
		}, this.IsCompressed());
    }

    public override IPoint Reciprocal()
    {
        // Combines the point with itself; an x of zero gives infinity, and t = L² + L·Z + Z²
        // drives the result, with X3 = t² and Z3 = t·Z².
        if (this.IsEmpty())
        {
            return this;
        }

        FieldContext context = this.GetFieldContext();
        FieldElement2 x1 = this.GetRawX();
        if (x1.IsZero())
        {
            return context.GetInfinity();
        }

        FieldElement2 l1 = this.GetRawY();
        FieldElement2 z1 = this.GetRawZ()[0];
        bool z1IsOne = z1.IsOne();
        // When Z is one, L·Z and Z² reduce to L and Z, so the multiplications are skipped.
        FieldElement2 l1z1 = z1IsOne ? l1 : l1.Multiply(z1);
        FieldElement2 z1Squared = z1IsOne ? z1 : z1.Square();
        FieldElement2 t = l1.Square().Add(l1z1).Add(z1Squared);
        if (t.IsZero())
        {
            return new CipherEngine2(context, t, context.GetB().Sqrt(), this.IsCompressed());
        }

        FieldElement2 x3 = t.Square();
        FieldElement2 z3 = z1IsOne ? t : t.Multiply(z1Squared);
        FieldElement2 l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SquarePlusProduct(t, l1z1).Add(x3).Add(z3);
        return new CipherEngine2(context, x3, l3, new FieldElement2[]
		{
			z3
		}, this.IsCompressed());
    }

    public override IPoint Divide(IPoint other)
    {
        // An empty this returns other, an empty other returns Reciprocal of this, and an x of zero
        // on this returns other unchanged.
        if (this.IsEmpty())
        {
            return other;
        }

        if (other.IsEmpty())
        {
            return this.Reciprocal();
        }

        FieldContext context = this.GetFieldContext();
        FieldElement2 x1 = this.GetRawX();
        if (x1.IsZero())
        {
            return other;
        }

        FieldElement2 x2 = other.GetRawX();
        FieldElement2 z2 = other.GetRawZ()[0];
        // The combined formula needs other with a non-zero x and Z of one; any other case is
        // computed as Reciprocal of this and then Add.
        if (x2.IsZero() || !z2.IsOne())
        {
            return this.Reciprocal().Add(other);
        }

        FieldElement2 l1 = this.GetRawY();
        FieldElement2 z1 = this.GetRawZ()[0];
        FieldElement2 l2 = other.GetRawY();
        FieldElement2 x1Squared = x1.Square();
        FieldElement2 l1Squared = l1.Square();
        FieldElement2 z1Squared = z1.Square();
        FieldElement2 l1z1 = l1.Multiply(z1);
        FieldElement2 t = z1Squared.Add(l1Squared).Add(l1z1);
        FieldElement2 numerator = l2.Multiply(z1Squared).Add(l1Squared).MultiplyPlusProduct(t, x1Squared, z1Squared);
        FieldElement2 x2z1Squared = x2.Multiply(z1Squared);
        FieldElement2 denominator = x2z1Squared.Add(t).Square();
        // A zero denominator is resolved by the numerator: both zero hands off to
        // other.Reciprocal(), otherwise the result is infinity.
        if (denominator.IsZero())
        {
            if (numerator.IsZero())
            {
                return other.Reciprocal();
            }
            return context.GetInfinity();
        }

        if (numerator.IsZero())
        {
            return new CipherEngine2(context, numerator, context.GetB().Sqrt(), this.IsCompressed());
        }

        FieldElement2 x3 = numerator.Square().Multiply(x2z1Squared);
        FieldElement2 z3 = numerator.Multiply(denominator).Multiply(z1Squared);
        FieldElement2 l3 = numerator.Add(denominator).Square().MultiplyPlusProduct(t, l2.AddOne(), z3);
        return new CipherEngine2(context, x3, l3, new FieldElement2[]
		{
			z3
		}, this.IsCompressed());
    }

    public override IPoint Normalize()
    {
        // Adds Z to the second coordinate while keeping x and Z; empty points and points with x
        // zero come back unchanged.
        if (this.IsEmpty())
        {
            return this;
        }

        FieldElement2 x = this.GetRawX();
        if (x.IsZero())
        {
            return this;
        }

        FieldElement2 lambda = this.GetRawY();
        FieldElement2 z = this.GetRawZ()[0];
        return new CipherEngine2(this.GetFieldContext(), x, lambda.Add(z), new FieldElement2[]
		{
			z
		}, this.IsCompressed());
    }
}
