/*
 * Implements point operations for curves whose equation takes the binary-field form y² + xy = x³ +
 * ax² + b. The code branches on the curve's numeric coordinate system. In systems 5 and 6 the
 * stored Y slot holds a value the code calls lambda, and systems 1 and 6 also carry a Z
 * coordinate. SatisfiesCurveEquation and SatisfiesOrder validate a point. The Scale, Subtract and
 * Tau methods build new points through CreateRawPoint without normalizing. Any coordinate system
 * without a branch here makes the validation and Tau methods throw.
 */
using System;

internal abstract class NumericBase : EcPointBase
{
    protected override bool SatisfiesCurveEquation()
    {
        // The check works on raw coordinates. Projective forms are compared by scaling the curve
        // constants with powers of Z instead of dividing.
        FieldContext curve = GetCurve();
        FieldElement2 x = GetRawX();
        FieldElement2 y = GetRawY();
        FieldElement2 curveA = curve.GetA();
        FieldElement2 curveB = curve.GetB();
        FieldElement2 lhs, rhs;

        int coordinateSystem = curve.GetCoordinateSystem();
        if (coordinateSystem == 6)
        {
            FieldElement2 z = GetRawZCoords()[0];
            bool zIsOne = z.IsOne();
            // With x zero the equation reduces to y² = b. When Z is not one, b is multiplied by Z²
            // to match the scaled y.
            if (x.IsZero())
            {
                lhs = y.Square();
                rhs = curveB;
                if (!zIsOne)
                {
                    FieldElement2 zSquared = z.Square();
                    rhs = rhs.Multiply(zSquared);
                }

                return lhs.Equals(rhs);
            }

            FieldElement2 lambda = y;
            FieldElement2 xSquared = x.Square();
            if (zIsOne)
            {
                // With Z equal to one the test is (λ² + λ + a)·x² = x⁴ + b. The other branch
                // computes the same comparison with both sides carrying powers of Z.
                lhs = lambda.Square().Add(lambda).Add(curveA);
                rhs = xSquared.Square().Add(curveB);
            }
            else
            {
                FieldElement2 zSquared = z.Square();
                FieldElement2 zFourth = zSquared.Square();

                lhs = lambda.Add(z).MultiplyPlusProduct(lambda, curveA, zSquared);
                rhs = xSquared.SquarePlusProduct(curveB, zFourth);
            }

            lhs = lhs.Multiply(xSquared);
            return lhs.Equals(rhs);
        }

        // Computes lhs as (y + x)·y = y² + xy, and below rhs as (x + a)·x² + b = x³ + ax² + b.
        // Coordinate system 0 compares these directly.
        lhs = y.Add(x).Multiply(y);
        if (coordinateSystem != 0)
        {
            if (coordinateSystem == 1)
            {
                FieldElement2 z = GetRawZCoords()[0];
                // Multiplying lhs and a by Z and b by Z³ gives the projective form y²Z + xyZ = x³
                // + ax²Z + bZ³, so the point need not be normalized first.
                if (!z.IsOne())
                {
                    FieldElement2 zSquared = z.Square();
                    FieldElement2 zCubed = z.Multiply(zSquared);
                    lhs = lhs.Multiply(z);
                    curveA = curveA.Multiply(z);
                    curveB = curveB.Multiply(zCubed);
                }
            }
            else
            {
                throw new InvalidOperationException("The operation is invalid");
            }
        }

        rhs = x.Add(curveA).Multiply(x.Square()).Add(curveB);
        return lhs.Equals(rhs);
    }

    /// <summary>
    /// Cofactors 2 and 4 use field tests on the normalized affine coordinates, and every other
    /// cofactor falls back to the base check.
    /// </summary>
    protected override bool SatisfiesOrder()
    {
        FieldContext curve = GetCurve();
        BigNumber2 cofactor = curve.GetCofactor();
        if (BigNumber2.Two.Equals(cofactor))
        {
            FieldElement2 affineX = Normalize().GetAffineX();
            return ((FieldElementBase)affineX).LegendreSymbol() != 0;
        }

        if (BigNumber2.ValueOf(4L).Equals(cofactor))
        {
            IPoint normalized = Normalize();
            FieldElement2 affineX = normalized.GetAffineX();
            // If SolveQuadraticEquation finds no value for x + a, the point is rejected outright.
            // Otherwise acceptance depends on the LegendreSymbol of x·λ + y being zero.
            FieldElement2 lambda = ((BlockCipherBase)curve).SolveQuadraticEquation(affineX.Add(curve.GetA()));
            if (lambda == null)
            {
                return false;
            }

            FieldElement2 affineY = normalized.GetAffineY();
            FieldElement2 value = affineX.Multiply(lambda).Add(affineY);
            return ((FieldElementBase)value).LegendreSymbol() == 0;
        }

        return base.SatisfiesOrder();
    }

    public override IPoint ScaleX(FieldElement2 scale)
    {
        if (IsInfinity())
        {
            return this;
        }

        int coordinateSystem = GetCoordinateSystem();
        // In system 5 the new lambda is (λ + x)/s + x·s, and the Z coordinates are passed through
        // unchanged.
        if (coordinateSystem == 5)
        {
            FieldElement2 x = GetRawX();
            FieldElement2 lambda = GetRawY();
            FieldElement2 scaledX = x.Multiply(scale);
            FieldElement2 scaledLambda = lambda.Add(x).Divide(scale).Add(scaledX);
            return GetCurve().CreateRawPoint(x, scaledLambda, GetRawZCoords(), IsCompressed());
        }

        if (coordinateSystem == 6)
        {
            FieldElement2 x = GetRawX();
            FieldElement2 lambda = GetRawY();
            FieldElement2 z = GetRawZCoords()[0];

            // In system 6, x·s² enters the new lambda as λ + x + x·s², and Z is multiplied by s.
            FieldElement2 scaledX = x.Multiply(scale.Square());
            FieldElement2 scaledLambda = lambda.Add(x).Add(scaledX);
            FieldElement2 scaledZ = z.Multiply(scale);
            return GetCurve().CreateRawPoint(x, scaledLambda, new FieldElement2[]
            {
                scaledZ
            }, IsCompressed());
        }

        return base.ScaleX(scale);
    }

    public override IPoint ScaleXNegateY(FieldElement2 scale)
    {
        return ScaleX(scale);
    }

    public override IPoint ScaleY(FieldElement2 scale)
    {
        if (IsInfinity())
        {
            return this;
        }

        int coordinateSystem = GetCoordinateSystem();
        // Both lambda systems use λ' = (λ + x)·s + x. The x value and any Z coordinates are reused
        // as they are.
        if (coordinateSystem == 5 || coordinateSystem == 6)
        {
            FieldElement2 x = GetRawX();
            FieldElement2 scaledLambda = GetRawY().Add(x).Multiply(scale).Add(x);
            return GetCurve().CreateRawPoint(x, scaledLambda, GetRawZCoords(), IsCompressed());
        }

        return base.ScaleY(scale);
    }

    public override IPoint ScaleYNegateX(FieldElement2 scale)
    {
        return ScaleY(scale);
    }

    /// <summary>
    /// Subtracting the point at infinity returns this point. Otherwise the other point is negated
    /// and added.
    /// </summary>
    public override IPoint Subtract(IPoint other)
    {
        if (other.IsInfinity())
        {
            return this;
        }

        return Add(other.Negate());
    }

    /// <summary>
    /// Squares every stored coordinate: x and y, plus Z in systems 1 and 6. The point at infinity
    /// is returned unchanged.
    /// </summary>
    public virtual NumericBase Tau()
    {
        if (IsInfinity())
        {
            return this;
        }

        FieldContext curve = GetCurve();
        int coordinateSystem = curve.GetCoordinateSystem();
        FieldElement2 x = GetRawX();
        switch (coordinateSystem)
        {
            case 0:
            case 5:
                {
                    FieldElement2 y = GetRawY();
                    return (NumericBase)curve.CreateRawPoint(x.Square(), y.Square(), IsCompressed());
                }
            case 1:
            case 6:
                {
                    FieldElement2 y = GetRawY();
                    FieldElement2 z = GetRawZCoords()[0];
                    return (NumericBase)curve.CreateRawPoint(x.Square(), y.Square(), new FieldElement2[]
                    {
                        z.Square()
                    }, IsCompressed());
                }
            default:
                throw new InvalidOperationException("The operation is invalid");
        }
    }

    /// <summary>
    /// Same coordinate-system split as Tau, but each coordinate goes through SquarePow(power)
    /// instead of a single Square.
    /// </summary>
    public virtual NumericBase TauPow(int power)
    {
        if (IsInfinity())
        {
            return this;
        }

        FieldContext curve = GetCurve();
        int coordinateSystem = curve.GetCoordinateSystem();
        FieldElement2 x = GetRawX();
        switch (coordinateSystem)
        {
            case 0:
            case 5:
                {
                    FieldElement2 y = GetRawY();
                    return (NumericBase)curve.CreateRawPoint(x.SquarePow(power), y.SquarePow(power), IsCompressed());
                }
            case 1:
            case 6:
                {
                    FieldElement2 y = GetRawY();
                    FieldElement2 z = GetRawZCoords()[0];
                    return (NumericBase)curve.CreateRawPoint(x.SquarePow(power), y.SquarePow(power), new FieldElement2[]
                    {
                        z.SquarePow(power)
                    }, IsCompressed());
                }
            default:
                throw new InvalidOperationException("The operation is invalid");
        }
    }
}
