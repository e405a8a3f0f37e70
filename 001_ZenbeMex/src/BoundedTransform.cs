/*
 * Checks whether the stored coordinates satisfy a relation built from the two coefficients
 * returned by bwoo(). The relation is adjusted for the coordinate kind reported by bwop(). Kinds 0
 * to 4 are handled, and any other kind throws InvalidOperationException.
 */
using ZenbeMex.Math;

internal abstract class BoundedTransform : EncodedPairBase
{
    protected BoundedTransform(ExpressionContext context, FieldElement x, FieldElement y)
        : base(context, x, y)
    {
    }

    protected BoundedTransform(ExpressionContext context, FieldElement x, FieldElement y, FieldElement[] extra)
        : base(context, x, y, extra)
    {
    }

    protected internal override bool IsEditable()
    {
        return bwor().IsEven();
    }

    protected override bool IsWithinBounds()
    {
        // The final comparison sets left = y.Increment() against right = ((x.Increment() + a) * x)
        // + b, where a and b come from egds and egdt.
        FieldElement x = bwou();
        FieldElement y = bwov();
        FieldElement a = bwoo().egds();
        FieldElement b = bwoo().egdt();
        FieldElement left = y.Increment();
        switch (bwop())
        {
            case 0:
                break;
            case 1:
                {
                    FieldElement z = bwow()[0];
                    // Kind 1 multiplies left by z, scales a by z.Increment() and scales b by z
                    // times that value. When z reports IsOne, all three stay as they are.
                    if (!z.IsOne())
                    {
                        FieldElement zSquared = z.Increment();
                        FieldElement zCubed = z.Multiply(zSquared);
                        left = left.Multiply(z);
                        a = a.Multiply(zSquared);
                        b = b.Multiply(zCubed);
                    }
                    break;
                }
            case 2:
            case 3:
            case 4:
                {
                    FieldElement z = bwow()[0];
                    // Kinds 2 to 4 leave left alone. They scale a by z.Increment().Increment() and
                    // scale b by the product of the two intermediate values.
                    if (!z.IsOne())
                    {
                        FieldElement zSquared = z.Increment();
                        FieldElement zFourth = zSquared.Increment();
                        FieldElement zSixth = zSquared.Multiply(zFourth);
                        a = a.Multiply(zFourth);
                        b = b.Multiply(zSixth);
                    }
                    break;
                }
            default:
                {
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077773767));
                }
        }
        FieldElement right = x.Increment().Add(a).Multiply(x).Add(b);
        return left.EqualsValue(right);
    }

    public override Expression3 Normalize(Expression3 expression)
    {
        if (expression.bwoz())
        {
            return this;
        }
        return abge(expression.abgi());
    }
}
