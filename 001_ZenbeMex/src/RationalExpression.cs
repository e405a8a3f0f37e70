using System.Runtime.CompilerServices;

/// <summary>
/// Arithmetic on a node that holds coordinates x and l plus one extra coordinate z, kept in
/// bkng()[0]. Add, Invert, Subtract and Simplify each return a node and do not change their
/// operands. Each operation first checks bknk() on the operands and then whether x satisfies
/// aecw(). Those cases return an operand, context.abhl() or a node whose second coordinate is
/// context.aoeu().aedg(). When z satisfies aecv(), multiplications by z are skipped.
/// </summary>
internal sealed class RationalExpression : CurveBase
{
    internal RationalExpression(CurveContext context, IFieldElement x, IFieldElement y)
        : base(context, x, y)
    {
    }

    internal RationalExpression(CurveContext context, IFieldElement x, IFieldElement y, IFieldElement[] z)
        : base(context, x, y, z)
    {
    }

    protected override TreeNode4 CreateBlank()
    {
        // The blank copy takes its coordinates from bkna() and bknb() with a null context and no
        // extra coordinate.
        return new RationalExpression(null, bkna(), bknb());
    }

    [SpecialName]
    public override IFieldElement GetValue()
    {
        IFieldElement x = bkne();
        IFieldElement l = bknf();
        // If the node reports bknk() or x satisfies aecw(), l is returned without being combined
        // with x or z.
        if (bknk() || x.aecw())
        {
            return l;
        }
        IFieldElement result = l.aecy(x).aeda(x);
        IFieldElement z = bkng()[0];
        // The z step is skipped when z satisfies aecv().
        if (!z.aecv())
        {
            result = result.aecu(z);
        }
        return result;
    }

    [SpecialName]
    protected internal override bool IsDegenerate()
    {
        IFieldElement x = bkne();
        return !x.aecw() && !(bknf().aecx() == x.aecx());
    }

    public override TreeNode4 Add(TreeNode4 other)
    {
        // If either operand reports bknk(), the other operand is returned unchanged.
        if (bknk())
        {
            return other;
        }
        if (other.bknk())
        {
            return this;
        }
        CurveContext context = bkmy();
        IFieldElement x1 = bkne();
        IFieldElement x2 = other.bkne();
        if (x1.aecw())
        {
            if (x2.aecw())
            {
                return context.abhl();
            }
            // When only this node's x satisfies aecw(), the operands are swapped. The general
            // branch then handles this node as the second operand.
            return other.Add(this);
        }
        else
        {
            IFieldElement l1 = bknf();
            IFieldElement z1 = bkng()[0];
            IFieldElement l2 = other.bknf();
            IFieldElement z2 = other.bkng()[0];
            bool z1IsOne = z1.aecv();
            IFieldElement u2 = x2;
            IFieldElement s2 = l2;
            // Each operand's x and l are multiplied by the other operand's z to bring both onto a
            // common z. Each multiplication is skipped when that z satisfies aecv().
            if (!z1IsOne)
            {
                u2 = u2.aeda(z1);
                s2 = s2.aeda(z1);
            }
            bool z2IsOne = z2.aecv();
            IFieldElement u1 = x1;
            IFieldElement s1 = l1;
            if (!z2IsOne)
            {
                u1 = u1.aeda(z2);
                s1 = s1.aeda(z2);
            }
            IFieldElement a = s1.aecy(s2);
            IFieldElement b = u1.aecy(u2);
            // If b satisfies aecw() and a does too, Add delegates to Invert(). If only b does, the
            // result is context.abhl().
            if (b.aecw())
            {
                if (a.aecw())
                {
                    return Invert();
                }
                return context.abhl();
            }
            else
            {
                IFieldElement x3;
                // When the second operand's x satisfies aecw(), this node is normalized through
                // bknj(). The result is built from that node's bknc() and GetValue(), with z3
                // taken from context.abhj(BigNumber2.eufq).
                if (x2.aecw())
                {
                    TreeNode4 normalized = bknj();
                    IFieldElement normalizedX = normalized.bknc();
                    IFieldElement normalizedY = normalized.GetValue();
                    IFieldElement otherL = l2;
                    IFieldElement lambda = normalizedY.aecy(otherL).aecu(normalizedX);
                    x3 = lambda.aede().aecy(lambda).aecy(normalizedX).aedc();
                    if (x3.aecw())
                    {
                        return new RationalExpression(context, x3, context.aoeu().aedg());
                    }
                    IFieldElement l3 = lambda.aeda(normalizedX.aecy(x3)).aecy(x3).aecy(normalizedY).aecu(x3).aecy(x3);
                    IFieldElement z3 = context.abhj(BigNumber2.eufq);
                    return new RationalExpression(context, x3, l3, new IFieldElement[]
                    {
                        z3
                    });
                }
                // b is replaced by b.aede() before it is combined with a. The later products use
                // this new value.
                b = b.aede();
                IFieldElement au1 = a.aeda(u1);
                IFieldElement au2 = a.aeda(u2);
                x3 = au1.aeda(au2);
                if (x3.aecw())
                {
                    return new RationalExpression(context, x3, context.aoeu().aedg());
                }
                IFieldElement ab = a.aeda(b);
                // ab gains an extra z2 factor only when z2 does not satisfy aecv(), and resultZ
                // likewise gains a z1 factor only when z1 does not.
                if (!z2IsOne)
                {
                    ab = ab.aeda(z2);
                }
                IFieldElement resultL = au2.aecy(b).aecz(ab, l1.aecy(z1));
                IFieldElement resultZ = ab;
                if (!z1IsOne)
                {
                    resultZ = resultZ.aeda(z1);
                }
                return new RationalExpression(context, x3, resultL, new IFieldElement[]
                {
                    resultZ
                });
            }
        }
    }

    public override TreeNode4 Invert()
    {
        if (bknk())
        {
            return this;
        }
        CurveContext context = bkmy();
        IFieldElement x = bkne();
        // A node whose x satisfies aecw() inverts to context.abhl().
        if (x.aecw())
        {
            return context.abhl();
        }
        IFieldElement l = bknf();
        IFieldElement z = bkng()[0];
        bool zIsOne = z.aecv();
        // When z satisfies aecv(), l and z themselves take the place of l*z and z.aede(), which
        // saves two multiplications.
        IFieldElement lz = zIsOne ? l : l.aeda(z);
        IFieldElement zSquared = zIsOne ? z : z.aede();
        IFieldElement t = l.aede().aecy(lz).aecy(zSquared);
        // If t satisfies aecw(), t becomes the new x and the second coordinate is fixed.
        if (t.aecw())
        {
            return new RationalExpression(context, t, context.aoeu().aedg());
        }
        IFieldElement x3 = t.aede();
        IFieldElement z3 = zIsOne ? t : t.aeda(zSquared);
        IFieldElement l3 = (zIsOne ? x : x.aeda(z)).aecz(t, lz).aecy(x3).aecy(z3);
        IFieldElement resultX = x3;
        IFieldElement[] values = new IFieldElement[]
        {
            z3
        };
        return new RationalExpression(context, resultX, l3, values);
    }

    public override TreeNode4 Subtract(TreeNode4 other)
    {
        // If this node reports bknk(), the result is other. If other reports bknk(), the result is
        // this node's Invert().
        if (bknk())
        {
            return other;
        }
        if (other.bknk())
        {
            return Invert();
        }
        CurveContext context = bkmy();
        IFieldElement x1 = bkne();
        // If this node's x satisfies aecw(), the result is other.
        if (x1.aecw())
        {
            return other;
        }
        IFieldElement x2 = other.bkne();
        IFieldElement z2 = other.bkng()[0];
        // The direct formula needs other's x not to satisfy aecw() and other's z to satisfy
        // aecv(). In every other case the result is Invert().Add(other).
        if (x2.aecw() || !z2.aecv())
        {
            return Invert().Add(other);
        }
        IFieldElement l1 = bknf();
        IFieldElement z1 = bkng()[0];
        IFieldElement l2 = other.bknf();
        IFieldElement x1Squared = x1.aede();
        IFieldElement l1Squared = l1.aede();
        IFieldElement z1Squared = z1.aede();
        IFieldElement l1z1 = l1.aeda(z1);
        IFieldElement t = z1Squared.aecy(l1Squared).aecy(l1z1);
        IFieldElement a = l2.aeda(z1Squared).aecy(l1Squared).aecz(t, x1Squared, z1Squared);
        IFieldElement x2z1Squared = x2.aeda(z1Squared);
        IFieldElement b = x2z1Squared.aecy(t).aede();
        // This mirrors Add. If b and a both satisfy aecw(), the result is other.Invert(); if only
        // b does, it is context.abhl().
        if (b.aecw())
        {
            if (a.aecw())
            {
                return other.Invert();
            }
            return context.abhl();
        }
        else
        {
            if (a.aecw())
            {
                return new RationalExpression(context, a, context.aoeu().aedg());
            }
            IFieldElement x3 = a.aede().aeda(x2z1Squared);
            IFieldElement z3 = a.aeda(b).aeda(z1Squared);
            IFieldElement l3 = a.aecy(b).aede().aecz(t, l2.aedc(), z3);
            return new RationalExpression(context, x3, l3, new IFieldElement[]
            {
                z3
            });
        }
    }

    public override TreeNode4 Simplify()
    {
        if (bknk())
        {
            return this;
        }
        IFieldElement x = bkne();
        if (x.aecw())
        {
            return this;
        }
        IFieldElement l = bknf();
        IFieldElement z = bkng()[0];
        // Simplify keeps x and z and replaces l with l.aecy(z). A node that reports bknk() or has
        // x satisfying aecw() is returned as is.
        return new RationalExpression(bkmy(), x, l.aecy(z), new IFieldElement[]
        {
            z
        });
    }
}
