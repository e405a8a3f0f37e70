/// <summary>
/// Adds and doubles curve points held as x, y and one extra coordinate in internal control slot 0,
/// with field work done on uint limb arrays through FieldArithmetic3 in the shape of
/// Jacobian-coordinate formulas. Add scales each operand by the other's third coordinate, forms the
/// differences h and r, and falls back to Twice or factory.aafn() when h passes ArrayUtil.crqt. Add
/// and Twice both skip work for a third coordinate that IsOne. They also reuse a few scratch arrays
/// across steps, so the order of steps decides which values are still intact. Subtract and Negate
/// are composed from Twice and Add.
/// </summary>
internal sealed class CurvePoint4 : BoundedTransform
{
    internal CurvePoint4(ExpressionContext curveFactory, FieldElement start, FieldElement end)
        : base(curveFactory, start, end)
    {
    }

    internal CurvePoint4(ExpressionContext curveFactory, FieldElement start, FieldElement end, FieldElement[] internalControl)
        : base(curveFactory, start, end, internalControl)
    {
    }

    protected override Expression3 Identity()
    {
        return new CurvePoint4(null, bwoq(), bwor());
    }

    public override Expression3 Add(Expression3 other)
    {
        // An operand for which bwoz() holds contributes nothing, so the other operand comes back
        // unchanged; the same-reference check then sends P + P straight to Twice.
        if (bwoz())
            return other;

        if (other.bwoz())
            return this;

        if ((object)this == other)
            return Twice();

        ExpressionContext factory = bwoo();
        FieldElement2 x1 = (FieldElement2)bwou();
        FieldElement2 y1 = (FieldElement2)bwov();
        FieldElement2 x2 = (FieldElement2)other.bwou();
        FieldElement2 y2 = (FieldElement2)other.bwov();
        FieldElement2 z1 = (FieldElement2)bwow()[0];
        FieldElement2 z2 = (FieldElement2)other.bwow()[0];

        uint[] product = ArrayUtil.crqt();
        uint[] buffer1 = ArrayUtil.crqs();
        uint[] buffer2 = ArrayUtil.crqs();
        uint[] buffer3 = ArrayUtil.crqs();

        uint[] u2;
        uint[] s2;
        // With z1 IsOne, x2 and y2 limbs serve directly as u2 and s2, saving one czpj and three
        // czpg calls; they are only read afterwards, since every later result is written to a
        // scratch array.
        bool z1IsOne = z1.IsOne();
        if (z1IsOne)
        {
            u2 = x2.limbs;
            s2 = y2.limbs;
        }
        else
        {
            // s2 doubles as scratch: it first receives the z1 result, helps form u2, then is
            // multiplied by z1 and y2 in place.
            s2 = buffer2;
            FieldArithmetic3.czpj(z1.limbs, s2);
            u2 = buffer1;
            FieldArithmetic3.czpg(s2, x2.limbs, u2);
            FieldArithmetic3.czpg(s2, z1.limbs, s2);
            FieldArithmetic3.czpg(s2, y2.limbs, s2);
        }

        uint[] u1;
        uint[] s1;
        // Mirror of the block above with roles swapped: u1 and s1 are scaled by z2 into product
        // and buffer3.
        bool z2IsOne = z2.IsOne();
        if (z2IsOne)
        {
            u1 = x1.limbs;
            s1 = y1.limbs;
        }
        else
        {
            s1 = buffer3;
            FieldArithmetic3.czpj(z2.limbs, s1);
            u1 = product;
            FieldArithmetic3.czpg(s1, x1.limbs, u1);
            FieldArithmetic3.czpg(s1, z2.limbs, s1);
            FieldArithmetic3.czpg(s1, y1.limbs, s1);
        }

        uint[] h = ArrayUtil.crqs();
        FieldArithmetic3.czpi(u1, u2, h);
        // r reuses buffer1, which may still hold u2; the previous line has already consumed u2, so
        // swapping these two steps would overwrite u2 before use.
        uint[] r = buffer1;
        FieldArithmetic3.czpi(s1, s2, r);

        // Equal scaled x values: if r passes the same test, the inputs are treated as one point
        // and doubled; otherwise factory.aafn() is returned.
        if (ArrayUtil.crqt(h))
        {
            if (ArrayUtil.crqt(r))
                return Twice();

            return factory.aafn();
        }

        // buffer2 (s2) is free once r exists, so it holds hSquared, and v later overwrites it in
        // place after g has been taken from it.
        uint[] hSquared = buffer2;
        FieldArithmetic3.czpj(h, hSquared);
        uint[] g = ArrayUtil.crqs();
        FieldArithmetic3.czpg(hSquared, h, g);
        uint[] v = buffer2;
        FieldArithmetic3.czpg(hSquared, u1, v);
        FieldArithmetic3.czph(g, g);
        // product held u1 when z2 is not one; v above was its last reader, so it can now receive
        // the s1 and g combination.
        ArrayUtil.crqv(s1, g, product);
        FieldArithmetic3.czpe(ArrayUtil.crqt(v, v, g), g);

        // buffer3 held s1, which the previous step consumed, so x3 is built in it.
        FieldElement2 x3 = new FieldElement2(buffer3);
        FieldArithmetic3.czpj(r, x3.limbs);
        FieldArithmetic3.czpi(x3.limbs, g, x3.limbs);

        FieldElement2 y3 = new FieldElement2(g);
        FieldArithmetic3.czpi(v, x3.limbs, y3.limbs);
        FieldArithmetic3.czph(y3.limbs, r, product);
        FieldArithmetic3.czpi(product, y3.limbs);

        // z3 is built in h after its last use; a z factor that IsOne is skipped since multiplying
        // by it changes nothing.
        FieldElement2 z3 = new FieldElement2(h);
        if (!z1IsOne)
        {
            FieldArithmetic3.czpg(z3.limbs, z1.limbs, z3.limbs);
        }
        if (!z2IsOne)
        {
            FieldArithmetic3.czpg(z3.limbs, z2.limbs, z3.limbs);
        }

        FieldElement[] internalControlPoints = new FieldElement[] { z3 };
        return new CurvePoint4(factory, x3, y3, internalControlPoints);
    }

    public override Expression3 Twice()
    {
        if (bwoz())
            return this;

        ExpressionContext factory = bwoo();
        FieldElement2 y1 = (FieldElement2)bwov();

        // A zero y returns factory.aafn() before any further work.
        if (y1.IsZero())
            return factory.aafn();

        FieldElement2 x1 = (FieldElement2)bwou();
        FieldElement2 z1 = (FieldElement2)bwow()[0];

        uint[] t = ArrayUtil.crqs();
        uint[] buffer = ArrayUtil.crqs();
        uint[] ySquared = ArrayUtil.crqs();
        FieldArithmetic3.czpj(y1.limbs, ySquared);
        uint[] yFourth = ArrayUtil.crqs();
        FieldArithmetic3.czpj(ySquared, yFourth);

        bool z1IsOne = z1.IsOne();
        // With z1 IsOne its own limbs stand in for zSquared, so buffer is only filled when czpj
        // must run.
        uint[] zSquared = z1.limbs;

        if (!z1IsOne)
        {
            zSquared = buffer;
            FieldArithmetic3.czpj(z1.limbs, zSquared);
        }

        FieldArithmetic3.czpi(x1.limbs, zSquared, t);

        // m takes buffer, which may also be zSquared, so t has to be formed from zSquared first,
        // as it is above.
        uint[] m = buffer;
        FieldArithmetic3.czpe(x1.limbs, zSquared, m);
        FieldArithmetic3.czpg(m, t, m);
        FieldArithmetic3.czpe(ArrayUtil.crqt(m, m, m), m);

        // ySquared is not needed after s is formed, so s is computed into the same array.
        uint[] s = ySquared;
        FieldArithmetic3.czpg(ySquared, x1.limbs, s);
        FieldArithmetic3.czpe(ArrayFactory.ahon(6, s, 2, 0u), s);
        FieldArithmetic3.czpe(ArrayFactory.ahoi(6, yFourth, 3, 0u, t), t);

        // x3 takes over yFourth's array, whose value was folded into t on the line before.
        FieldElement2 x3 = new FieldElement2(yFourth);
        FieldArithmetic3.czpj(m, x3.limbs);
        FieldArithmetic3.czpi(x3.limbs, s, x3.limbs);
        FieldArithmetic3.czpi(x3.limbs, s, x3.limbs);

        FieldElement2 y3 = new FieldElement2(s);
        FieldArithmetic3.czpi(s, x3.limbs, y3.limbs);
        FieldArithmetic3.czpg(y3.limbs, m, y3.limbs);
        FieldArithmetic3.czpi(y3.limbs, t, y3.limbs);

        // z3 reuses m's array, so y3 must finish reading m before this point.
        FieldElement2 z3 = new FieldElement2(m);
        FieldArithmetic3.czpk(y1.limbs, z3.limbs);

        if (!z1IsOne)
        {
            FieldArithmetic3.czpg(z3.limbs, z1.limbs, z3.limbs);
        }

        FieldElement[] internalControlPoints = new FieldElement[] { z3 };
        return new CurvePoint4(factory, x3, y3, internalControlPoints);
    }

    public override Expression3 Subtract(Expression3 other)
    {
        if ((object)this == other)
            return Negate();
        if (bwoz())
            return other;
        if (other.bwoz())
            return Twice();
        if (bwov().IsZero())
            return other;

        Expression3 shortedCurve = Twice().Add(other);

        return shortedCurve;
    }

    public override Expression3 Negate()
    {
        if (bwoz() || bwov().IsZero())
        {
            return this;
        }

        return Twice().Add(this);
    }

    public override Expression3 Normalize()
    {
        if (bwoz())
        {
            return this;
        }

        return new CurvePoint4(
            bwoo(),
            bwou(),
            bwov().Square(),
            bwow());
    }
}
