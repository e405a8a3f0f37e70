/*
 * Tests whether a point's coordinates satisfy a curve equation. ComputeValue takes x and y from
 * brqz() and brra() and the coefficients a and b from brqt(), then compares y.Double() with
 * ((x.Double() + a) times x) + b. HasValue is brqw().IsOdd(), and ApplyTo returns this when
 * other.brre() holds, otherwise kyl(other.kyo()).
 */
using System;
using System.Runtime.CompilerServices;

internal abstract class CurvePointBase : EcPointBase
{
    [SpecialName]
    protected internal override bool HasValue()
    {
        return brqw().IsOdd();
    }

    protected override bool ComputeValue()
    {
        FieldElement2 x = brqz();
        FieldElement2 y = brra();
        FieldElement2 curveA = brqt().bhif();
        FieldElement2 curveB = brqt().bhig();
        FieldElement2 left = y.Double();
        // Code 1 multiplies left by z, a by z.Double() and b by z times that. Codes 2 to 4 leave
        // left alone and scale a and b by zSquared.Double() and by zSquared times that. A z for
        // which IsOne() holds skips scaling, and unknown codes throw.
        switch (brqu())
        {
            case 0:
                break;
            case 1:
                FieldElement2 z = brrb()[0];
                if (!z.IsOne())
                {
                    FieldElement2 zSquared = z.Double();
                    FieldElement2 zCubed = z.Multiply(zSquared);
                    left = left.Multiply(z);
                    curveA = curveA.Multiply(zSquared);
                    curveB = curveB.Multiply(zCubed);
                }
                break;
            case 2:
            case 3:
            case 4:
                FieldElement2 jacobianZ = brrb()[0];
                if (!jacobianZ.IsOne())
                {
                    FieldElement2 zSquared = jacobianZ.Double();
                    FieldElement2 zFourth = zSquared.Double();
                    FieldElement2 zSixth = zSquared.Multiply(zFourth);
                    curveA = curveA.Multiply(zFourth);
                    curveB = curveB.Multiply(zSixth);
                }
                break;
            default:
                throw new InvalidOperationException(StringPool.Lookup(-188355967));
        }
        FieldElement2 right = x.Double().Add(curveA).Multiply(x).Add(curveB);
        return left.IsSameAs(right);
    }

    public override IPoint ApplyTo(IPoint other)
    {
        if (other.brre())
            return this;
        return this.kyl(other.kyo());
    }
}
