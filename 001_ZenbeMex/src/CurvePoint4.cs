/// <summary>
/// Holds a curve point as x, y and one z coordinate, with field values in 17-word uint arrays and
/// 33-word scratch arrays passed to the four-argument pxq calls. Multiply combines two points, with
/// shortcuts when a z is one, and hands equal-point cases to Next, the self-combining step.
/// Compose, Square and Negate are built on these two. An empty point acts as identity.
/// context.abhl() is the result when y is zero in Next, or when h alone is zero in Multiply.
/// </summary>
internal sealed class CurvePoint4 : PointBase2
{
    internal CurvePoint4(CurveContext context, FieldElement x, FieldElement y) : base(context, x, y)
    {
    }

    internal CurvePoint4(CurveContext context, FieldElement x, FieldElement y, FieldElement[] zs) : base(context, x, y, zs)
    {
    }

    protected override Operand ReduceToBase()
    {
        // Builds a point with no context from GetFirstChecked and GetSecondChecked, using the
        // two-coordinate constructor.
        return new CurvePoint4(null, this.GetFirstChecked(), this.GetSecondChecked());
    }

    public override Operand Multiply(Operand other)
    {
        if (this.IsEmpty())
        {
            return other;
        }
        if (other.IsEmpty())
        {
            return this;
        }
        // Equal operands go straight to Next instead of reaching the h-and-r branch below.
        if (this == other)
        {
            return this.Next();
        }
        CurveContext context = this.GetContext();
        ivv x1 = (ivv) this.PeekFirst();
        ivv y1 = (ivv) this.PeekSecond();
        ivv x2 = (ivv) other.PeekFirst();
        ivv y2 = (ivv) other.PeekSecond();
        ivv z1 = (ivv) this.PeekElements()[0];
        ivv z2 = (ivv) other.PeekElements()[0];
        uint[] extended = BitOps.cefj(0x21);
        uint[] t1 = BitOps.cefj(0x11);
        uint[] t2 = BitOps.cefj(0x11);
        uint[] t3 = BitOps.cefj(0x11);
        uint[] t4 = BitOps.cefj(0x11);
        bool z1IsOne = z1.aecv();
        uint[] u2;
        uint[] s2;
        // With z1 equal to one, x2 and y2 are used directly and the z1 scaling steps are skipped.
        if (z1IsOne)
        {
            u2 = x2.cddi;
            s2 = y2.cddi;
        }
        else
        {
            s2 = t3;
            pxq.dmyz(z1.cddi, s2, extended);
            u2 = t2;
            pxq.dmyx(s2, x2.cddi, u2, extended);
            pxq.dmyx(s2, z1.cddi, s2, extended);
            pxq.dmyx(s2, y2.cddi, s2, extended);
        }
        bool z2IsOne = z2.aecv();
        uint[] u1;
        uint[] s1;
        if (z2IsOne)
        {
            u1 = x1.cddi;
            s1 = y1.cddi;
        }
        else
        {
            s1 = t4;
            pxq.dmyz(z2.cddi, s1, extended);
            u1 = t1;
            pxq.dmyx(s1, x1.cddi, u1, extended);
            pxq.dmyx(s1, z2.cddi, s1, extended);
            pxq.dmyx(s1, y1.cddi, s1, extended);
        }
        uint[] h = BitOps.cefj(0x11);
        pxq.dmza(u1, u2, h);
        // r reuses t2, which held u2 when z1 is not one; this works because h was already computed
        // from u2.
        uint[] r = t2;
        pxq.dmza(s1, s2, r);
        // When cefo holds for h, the result is Next() if it also holds for r, else context.abhl().
        if (BitOps.cefo(0x11, h))
        {
            if (BitOps.cefo(0x11, r))
            {
                return this.Next();
            }
            return context.abhl();
        }
        // t3 becomes hSquared, and v is later computed in place over it, so g must be formed
        // before v.
        uint[] hSquared = t3;
        pxq.dmyz(h, hSquared, extended);
        uint[] g = BitOps.cefj(0x11);
        pxq.dmyx(hSquared, h, g, extended);
        uint[] v = t3;
        pxq.dmyx(hSquared, u1, v, extended);
        // Writes t1 (u1's buffer when z2 is not one) after v has used u1. x3 next takes t4 (s1's
        // buffer), so this step must stay before it.
        pxq.dmyx(s1, g, t1, extended);
        ivv x3 = new ivv(t4);
        pxq.dmyz(r, x3.cddi, extended);
        pxq.dmyx(x3.cddi, g, x3.cddi);
        pxq.dmza(x3.cddi, v, x3.cddi);
        pxq.dmza(x3.cddi, v, x3.cddi);
        // y3 takes over g's array, which is not read again after the x3 steps.
        ivv y3 = new ivv(g);
        pxq.dmza(v, x3.cddi, y3.cddi);
        pxq.dmyx(y3.cddi, r, t2, extended);
        pxq.dmza(t2, t1, y3.cddi);
        // z3 reuses h's array and is then scaled by whichever of z1 and z2 is not one.
        ivv z3 = new ivv(h);
        if (!z1IsOne)
        {
            pxq.dmyx(z3.cddi, z1.cddi, z3.cddi, extended);
        }
        if (!z2IsOne)
        {
            pxq.dmyx(z3.cddi, z2.cddi, z3.cddi, extended);
        }
        return new CurvePoint4(context, x3, y3, new FieldElement[] { z3 });
    }

    public override Operand Next()
    {
        if (this.IsEmpty())
        {
            return this;
        }
        CurveContext context = this.GetContext();
        ivv y1 = (ivv) this.PeekSecond();
        if (y1.aecw())
        {
            return context.abhl();
        }
        ivv x1 = (ivv) this.PeekFirst();
        ivv z1 = (ivv) this.PeekElements()[0];
        uint[] extended = BitOps.cefj(0x21);
        uint[] t1 = BitOps.cefj(0x11);
        uint[] t2 = BitOps.cefj(0x11);
        uint[] y1Squared = BitOps.cefj(0x11);
        pxq.dmyz(y1.cddi, y1Squared, extended);
        uint[] t = BitOps.cefj(0x11);
        pxq.dmyz(y1Squared, t, extended);
        bool z1IsOne = z1.aecv();
        // When z1 is one, its own array stands in for z1 squared and the squaring is skipped.
        uint[] z1Squared = z1.cddi;
        if (!z1IsOne)
        {
            z1Squared = t2;
            pxq.dmyz(z1.cddi, z1Squared, extended);
        }
        pxq.dmza(x1.cddi, z1Squared, t1);
        uint[] m = t2;
        pxq.dmyx(x1.cddi, z1Squared, m);
        pxq.dmyx(m, t1, m, extended);
        BitOps.cefk(0x11, m, m, m);
        pxq.dmyy(m);
        // s overwrites y1Squared's array only after t has been derived from it.
        uint[] s = y1Squared;
        pxq.dmyx(y1Squared, x1.cddi, s, extended);
        BitOps.cefp(0x11, s, 2, 0u);
        pxq.dmyy(s);
        BitOps.cefk(0x11, t, 3, 0u, t1);
        pxq.dmyy(t1);
        ivv x3 = new ivv(t);
        pxq.dmyz(m, x3.cddi, extended);
        pxq.dmza(x3.cddi, s, x3.cddi);
        pxq.dmza(x3.cddi, s, x3.cddi);
        ivv y3 = new ivv(s);
        pxq.dmza(s, x3.cddi, y3.cddi);
        pxq.dmyx(y3.cddi, m, y3.cddi, extended);
        pxq.dmza(y3.cddi, t1, y3.cddi);
        ivv z3 = new ivv(m);
        // z3 overwrites m's array only after m's last use for y3.
        pxq.dmzd(y1.cddi, z3.cddi);
        if (!z1IsOne)
        {
            pxq.dmyx(z3.cddi, z1.cddi, z3.cddi, extended);
        }
        return new CurvePoint4(context, x3, y3, new FieldElement[] { z3 });
    }

    public override Operand Compose(Operand other)
    {
        // Compose returns Next() combined with other; Square returns Next() combined with this.
        if (this == other)
        {
            return this.Square();
        }
        if (this.IsEmpty())
        {
            return other;
        }
        if (other.IsEmpty())
        {
            return this.Next();
        }
        // Next would give context.abhl() here, so other is returned directly.
        if (this.PeekSecond().aecw())
        {
            return other;
        }
        return this.Next().Multiply(other);
    }

    public override Operand Square()
    {
        if (this.IsEmpty() || this.PeekSecond().aecw())
        {
            return this;
        }
        return this.Next().Multiply(this);
    }

    public override Operand Negate()
    {
        if (this.IsEmpty())
        {
            return this;
        }
        // Keeps x and the z elements and replaces y with its aedd result.
        return new CurvePoint4(this.GetContext(), this.PeekFirst(), this.PeekSecond().aedd(), this.PeekElements());
    }
}
