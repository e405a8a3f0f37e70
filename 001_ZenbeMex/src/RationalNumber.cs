/// <summary>
/// Arithmetic on values stored as x, y and a single z coordinate, with coefficients A and B and an
/// empty value supplied by an ExpressionContext. Add, Invert, Divide and Square return a new or
/// existing instance instead of changing this one. They short-circuit on empty operands and on zero
/// x, and they skip multiplications by z whenever z is one. A result whose x is zero is built as
/// the pair of that x and coefficient B halved.
/// </summary>
internal sealed class RationalNumber : ExpressionBase {
    internal RationalNumber(ExpressionContext context, FieldElement x, FieldElement y) : base(context, x, y) {
    }
    internal RationalNumber(ExpressionContext context, FieldElement x, FieldElement y, FieldElement[] z) : base(context, x, y, z) {
    }
    /// <summary>
    /// Builds the empty form from the raw x and y only, with no context and no z array.
    /// </summary>
    protected override Expression3 CreateEmpty() {
        return new RationalNumber((ExpressionContext)null, GetRawX(), GetRawY());
    }
    /// <summary>
    /// Returns y when empty or when x is zero. Otherwise it returns (y + x)·x, divided by z only
    /// when z is not one, so with z equal to one the value is exactly (y + x)·x.
    /// </summary>
    public override FieldElement Reduced() {
        FieldElement x = GetX();
        FieldElement y = GetY();
        if (IsEmpty() || x.IsZero()) {
            return y;
        }
        FieldElement result = y.Add(x).Multiply(x);
        FieldElement z = GetZCoordinates()[0];
        if (!z.IsOne()) {
            result = result.Divide(z);
        }
        return result;
    }
    /// <summary>
    /// False for zero x; otherwise true exactly when x and y disagree in IsEven.
    /// </summary>
    protected internal override bool IsDenominatorMismatch() {
        FieldElement x = GetX();
        if (x.IsZero()) {
            return false;
        }
        return !(GetY().IsEven() == x.IsEven());
    }
    public override Expression3 Add(Expression3 other) {
        if (IsEmpty()) {
            return other;
        }
        if (other.IsEmpty()) {
            return this;
        }
        ExpressionContext context = GetContext();
        FieldElement x1 = GetX();
        FieldElement x2 = other.GetX();
        // A zero-x receiver hands the work to the other operand, so the general path below starts
        // from a nonzero x1; two zero-x operands give the empty value.
        if (x1.IsZero()) {
            if (x2.IsZero()) {
                return context.GetEmpty();
            }
            return other.Add((Expression3)this);
        }
        FieldElement y1 = GetY();
        FieldElement z1 = GetZCoordinates()[0];
        FieldElement y2 = other.GetY();
        FieldElement z2 = other.GetZCoordinates()[0];
        bool z1IsOne = z1.IsOne();
        // Cross-multiplies x2 and y2 by z1, and x1 and y1 by z2, which puts both operands on the
        // same z1·z2 scale; a z of one skips its multiplications.
        FieldElement scaledX2 = x2;
        FieldElement scaledY2 = y2;
        if (!z1IsOne) {
            scaledX2 = scaledX2.Multiply(z1);
            scaledY2 = scaledY2.Multiply(z1);
        }
        bool z2IsOne = z2.IsOne();
        FieldElement scaledX1 = x1;
        FieldElement scaledY1 = y1;
        if (!z2IsOne) {
            scaledX1 = scaledX1.Multiply(z2);
            scaledY1 = scaledY1.Multiply(z2);
        }
        FieldElement sumY = scaledY1.Add(scaledY2);
        FieldElement sumX = scaledX1.Add(scaledX2);
        // When both the x sum and the y sum are zero, the work goes to Invert on this value; a
        // zero x sum alone yields the empty value.
        if (sumX.IsZero()) {
            if (sumY.IsZero()) {
                return Invert();
            }
            return context.GetEmpty();
        }
        FieldElement resultX, resultY, resultZ;
        // When the other operand has zero x, this one is normalized first so its x and reduced y
        // are used directly. The result gets z equal to one from
        // context.FromNumber(BigNumber.One).
        if (x2.IsZero()) {
            Expression3 normalized = Normalized();
            x1 = normalized.GetNormalizedX();
            FieldElement normalizedY = normalized.Reduced();
            FieldElement lambda = normalizedY.Add(y2).Divide(x1);
            resultX = lambda.Increment().Add(lambda).Add(x1).Add(context.GetCoefficientA());
            if (resultX.IsZero()) {
                return new RationalNumber(context, resultX, context.GetCoefficientB().Halve());
            }
            resultY = lambda.Multiply(x1.Add(resultX)).Add(resultX).Add(normalizedY).Divide(resultX).Add(resultX);
            resultZ = context.FromNumber(BigNumber.One);
        } else {
            // sumX is replaced by its Increment before resultY and the scaled product are formed;
            // resultZ is that product times z1 unless z1 is one.
            sumX = sumX.Increment();
            FieldElement productX1 = sumY.Multiply(scaledX1);
            FieldElement productX2 = sumY.Multiply(scaledX2);
            resultX = productX1.Multiply(productX2);
            if (resultX.IsZero()) {
                return new RationalNumber(context, resultX, context.GetCoefficientB().Halve());
            }
            FieldElement scaledProduct = sumY.Multiply(sumX);
            if (!z2IsOne) {
                scaledProduct = scaledProduct.Multiply(z2);
            }
            resultY = productX2.Add(sumX).SubtractScaled(scaledProduct, y1.Add(z1));
            resultZ = scaledProduct;
            if (!z1IsOne) {
                resultZ = resultZ.Multiply(z1);
            }
        }
        return new RationalNumber(context, resultX, resultY, new FieldElement[]{resultZ});
    }
    public override Expression3 Invert() {
        // Empty returns itself and zero x returns the empty value. With z equal to one, the scaled
        // y, adjusted z and scaled A are just the unmodified y, z and A.
        if (IsEmpty()) {
            return this;
        }
        ExpressionContext context = GetContext();
        FieldElement x = GetX();
        if (x.IsZero()) {
            return context.GetEmpty();
        }
        FieldElement y = GetY();
        FieldElement z = GetZCoordinates()[0];
        bool zIsOne = z.IsOne();
        FieldElement scaledY = zIsOne ? y : y.Multiply(z);
        FieldElement adjustedZ = zIsOne ? z : z.Increment();
        FieldElement coefficientA = context.GetCoefficientA();
        FieldElement scaledA = zIsOne ? coefficientA : coefficientA.Multiply(adjustedZ);
        FieldElement sum = y.Increment().Add(scaledY).Add(scaledA);
        // A zero sum produces the special zero-x value instead of going through the general
        // formula.
        if (sum.IsZero()) {
            return new RationalNumber(context, sum, context.GetCoefficientB().Halve());
        }
        FieldElement resultX = sum.Increment();
        FieldElement resultZ = zIsOne ? sum : sum.Multiply(adjustedZ);
        FieldElement resultY = (zIsOne ? x : x.Multiply(z)).SubtractScaled(sum, scaledY).Add(resultX).Add(resultZ);
        return new RationalNumber(context, resultX, resultY, new FieldElement[]{resultZ});
    }
    public override Expression3 Divide(Expression3 other) {
        if (IsEmpty()) {
            return other;
        }
        if (other.IsEmpty()) {
            return Invert();
        }
        ExpressionContext context = GetContext();
        FieldElement x1 = GetX();
        if (x1.IsZero()) {
            return other;
        }
        FieldElement x2 = other.GetX();
        FieldElement z2 = other.GetZCoordinates()[0];
        // The specialized formula needs the other operand to have nonzero x and z equal to one;
        // every other case is computed as Invert() followed by Add.
        if (x2.IsZero() || !z2.IsOne()) {
            return Invert().Add(other);
        }
        FieldElement y1 = GetY();
        FieldElement z1 = GetZCoordinates()[0];
        FieldElement y2 = other.GetY();
        FieldElement adjustedX1 = x1.Increment();
        FieldElement adjustedY1 = y1.Increment();
        FieldElement adjustedZ1 = z1.Increment();
        FieldElement productYZ = y1.Multiply(z1);
        FieldElement term = context.GetCoefficientA().Multiply(adjustedZ1).Add(adjustedY1).Add(productYZ);
        FieldElement negatedY2 = y2.Negate();
        FieldElement numerator = context.GetCoefficientA().Add(negatedY2).Multiply(adjustedZ1).Add(adjustedY1).MultiplyAndSubtract(term, adjustedX1, adjustedZ1);
        FieldElement scaledX2 = x2.Multiply(adjustedZ1);
        FieldElement denominator = scaledX2.Add(term).Increment();
        // With a zero denominator, a numerator that is also zero returns other.Invert(), and any
        // other numerator gives the empty value; a zero numerator alone gives the special zero-x
        // value.
        if (denominator.IsZero()) {
            if (numerator.IsZero()) {
                return other.Invert();
            }
            return context.GetEmpty();
        }
        if (numerator.IsZero()) {
            return new RationalNumber(context, numerator, context.GetCoefficientB().Halve());
        }
        FieldElement resultX = numerator.Increment().Multiply(scaledX2);
        FieldElement resultZ = numerator.Multiply(denominator).Multiply(adjustedZ1);
        FieldElement resultY = numerator.Add(denominator).Increment().MultiplyAndSubtract(term, negatedY2, resultZ);
        return new RationalNumber(context, resultX, resultY, new FieldElement[]{resultZ});
    }
    public override Expression3 Square() {
        // Empty values and zero x are returned unchanged; otherwise x and z are kept and y becomes
        // y + z.
        if (IsEmpty()) {
            return this;
        }
        FieldElement x = GetX();
        if (x.IsZero()) {
            return this;
        }
        FieldElement y = GetY();
        FieldElement z = GetZCoordinates()[0];
        return new RationalNumber(GetContext(), x, y.Add(z), new FieldElement[]{z});
    }
}
