internal sealed partial class CurvePoint3 : CurvePointBase
{
    protected override IPoint ToAffine()
    {
        FieldContext curve = null;
        return new CurvePoint3(curve, this.GetAffineXCoord(), this.GetAffineYCoord());
    }

    /// <summary>
    /// Adds in Jacobian coordinates, where affine x = X/Z² and y = Y/Z³. U1 = X1·Z2² and S1 =
    /// Y1·Z2³, with U2 and S2 likewise using Z1, bring both points to a common scale. A Z of one
    /// skips that scaling and uses the raw coordinate words directly.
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
        if (this == other)
        {
            return Doubled();
        }
        FieldContext curve = GetCurve();
        FieldElement3 x1 = (FieldElement3)GetRawXCoord();
        FieldElement3 y1 = (FieldElement3)GetRawYCoord();
        FieldElement3 x2 = (FieldElement3)other.GetRawXCoord();
        FieldElement3 y2 = (FieldElement3)other.GetRawYCoord();
        FieldElement3 z1 = (FieldElement3)GetRawZCoords()[0];
        FieldElement3 z2 = (FieldElement3)other.GetRawZCoords()[0];
        // Scratch buffers are reused: t1 holds U2 then R, t2 holds S2, then H², then V, t3 holds
        // S1 and later X3, and ext holds U1 until the double-width product S1·G overwrites it.
        // Each value is read before its buffer is rewritten, so reordering these steps corrupts
        // the result.
        uint[] ext = WordArray.CreateExt();
        uint[] t1 = WordArray.Create();
        uint[] t2 = WordArray.Create();
        uint[] t3 = WordArray.Create();
        bool z1IsOne = z1.IsOne();
        uint[] u2;
        uint[] s2;
        if (z1IsOne)
        {
            u2 = x2.Words;
            s2 = y2.Words;
        }
        else
        {
            s2 = t2;
            WordMath.Square(z1.Words, s2);
            u2 = t1;
            WordMath.Multiply(s2, x2.Words, u2);
            WordMath.Multiply(s2, z1.Words, s2);
            WordMath.Multiply(s2, y2.Words, s2);
        }
        bool z2IsOne = z2.IsOne();
        uint[] u1;
        uint[] s1;
        if (z2IsOne)
        {
            u1 = x1.Words;
            s1 = y1.Words;
        }
        else
        {
            s1 = t3;
            WordMath.Square(z2.Words, s1);
            u1 = ext;
            WordMath.Multiply(s1, x1.Words, u1);
            WordMath.Multiply(s1, z2.Words, s1);
            WordMath.Multiply(s1, y1.Words, s1);
        }
        uint[] h = WordArray.Create();
        WordMath.Subtract(u1, u2, h);
        uint[] r = t1;
        WordMath.Subtract(s1, s2, r);
        // H = U1 − U2 is zero when the affine x values match. If R = S1 − S2 is also zero the
        // points are equal and are doubled; otherwise they are negatives of each other and the sum
        // is the point at infinity.
        if (WordArray.IsZero(h))
        {
            if (WordArray.IsZero(r))
            {
                return Doubled();
            }
            return curve.GetInfinity();
        }
        uint[] hSquared = t2;
        WordMath.Square(h, hSquared);
        uint[] g = WordArray.Create();
        WordMath.Multiply(hSquared, h, g);
        uint[] v = t2;
        WordMath.Multiply(hSquared, u1, v);
        // G is negated so ext can hold S1·(−H³) at full width, and G then becomes 2V − H³ with
        // Reduce32 folding the carried-out word. X3 = R² − G thus equals R² + H³ − 2·U1·H².
        WordMath.Negate(g, g);
        WordArray.MultiplyFull(s1, g, ext);
        WordMath.Reduce32(WordArray.AddBothTo(v, v, g), g);
        FieldElement3 x3 = new FieldElement3(t3);
        WordMath.Square(r, x3.Words);
        WordMath.Subtract(x3.Words, g, x3.Words);
        FieldElement3 y3 = new FieldElement3(g);
        // Y3 = R·(V − X3) − S1·H³, multiply-added into the double-width ext and reduced once.
        WordMath.Subtract(v, x3.Words, y3.Words);
        WordMath.MultiplyAddToExt(y3.Words, r, ext);
        WordMath.Reduce(ext, y3.Words);
        // Z3 = H·Z1·Z2, skipping each factor that is one.
        FieldElement3 z3 = new FieldElement3(h);
        if (!z1IsOne)
        {
            WordMath.Multiply(z3.Words, z1.Words, z3.Words);
        }
        if (!z2IsOne)
        {
            WordMath.Multiply(z3.Words, z2.Words, z3.Words);
        }
        return new CurvePoint3(curve, x3, y3, new FieldElement2[]
        {
            z3
        }, IsCompressed());
    }

    public override IPoint Doubled()
    {
        if (IsInfinity())
        {
            return this;
        }
        FieldContext curve = GetCurve();
        FieldElement3 y1 = (FieldElement3)GetRawYCoord();
        // A zero y gives a vertical tangent, so the double is the point at infinity.
        if (y1.IsZero())
        {
            return curve.GetInfinity();
        }
        FieldElement3 x1 = (FieldElement3)GetRawXCoord();
        FieldElement3 z1 = (FieldElement3)GetRawZCoords()[0];
        uint[] array = WordArray.Create();
        uint[] array2 = WordArray.Create();
        uint[] ySquared = WordArray.Create();
        WordMath.Square(y1.Words, ySquared);
        uint[] array3 = WordArray.Create();
        WordMath.Square(ySquared, array3);
        bool flag = z1.IsOne();
        uint[] zSquared = z1.Words;
        if (!flag)
        {
            zSquared = array2;
            WordMath.Square(z1.Words, zSquared);
        }
        // M = 3·(X − Z²)·(X + Z²) = 3X² − 3Z⁴, the tangent term for curve coefficient a = −3.
        // AddBothTo adds the product to itself twice to triple it, and Reduce32 folds the carry.
        WordMath.Subtract(x1.Words, zSquared, array);
        uint[] array4 = array2;
        WordMath.Add(x1.Words, zSquared, array4);
        WordMath.Multiply(array4, array, array4);
        WordMath.Reduce32(WordArray.AddBothTo(array4, array4, array4), array4);
        uint[] array5 = ySquared;
        WordMath.Multiply(ySquared, x1.Words, array5);
        // S = 4·X·Y² by shifting up two bits, then T = 8·Y⁴ by shifting three bits into the buffer
        // that held X − Z², each carry folded by Reduce32.
        WordMath.Reduce32(ShiftOps.ShiftUpBitsInPlace(4, array5, 2, 0u), array5);
        WordMath.Reduce32(ShiftOps.ShiftUpBits(4, array3, 3, 0u, array), array);
        // X3 = M² − 2S, Y3 = M·(S − X3) − T and Z3 = 2·Y·Z, each written into a buffer whose
        // earlier value has already been used.
        FieldElement3 x3 = new FieldElement3(array3);
        WordMath.Square(array4, x3.Words);
        WordMath.Subtract(x3.Words, array5, x3.Words);
        WordMath.Subtract(x3.Words, array5, x3.Words);
        FieldElement3 y3 = new FieldElement3(array5);
        WordMath.Subtract(array5, x3.Words, y3.Words);
        WordMath.Multiply(y3.Words, array4, y3.Words);
        WordMath.Subtract(y3.Words, array, y3.Words);
        FieldElement3 z3 = new FieldElement3(array4);
        WordMath.Twice(y1.Words, z3.Words);
        if (!flag)
        {
            WordMath.Multiply(z3.Words, z1.Words, z3.Words);
        }
        return new CurvePoint3(curve, x3, y3, new FieldElement2[]
        {
            z3
        }, IsCompressed());
    }

    /// <summary>
    /// Returns 2·this + other by doubling and then adding. Equal points give 3·this via Twice. A
    /// zero y makes 2·this infinity, leaving other, and an infinite other leaves just the double.
    /// </summary>
    public override IPoint Sum(IPoint other)
    {
        if (this == other)
        {
            return Twice();
        }
        if (IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return Doubled();
        }
        if (GetRawYCoord().IsZero())
        {
            return other;
        }
        return Doubled().Add(other);
    }

    /// <summary>
    /// Returns 3·this as its double plus itself. Infinity and a zero y, whose double is infinity,
    /// return this unchanged.
    /// </summary>
    public override IPoint Twice()
    {
        if (IsInfinity())
        {
            return this;
        }
        if (GetRawYCoord().IsZero())
        {
            return this;
        }
        return Doubled().Add(this);
    }

    public override IPoint Negate()
    {
        if (IsInfinity())
        {
            return this;
        }
        // Only Y is negated; X and Z are kept.
        return new CurvePoint3(GetCurve(), GetRawXCoord(), GetRawYCoord().Negate(), GetRawZCoords(), IsCompressed());
    }
}
