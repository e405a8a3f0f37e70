/*
 * Point arithmetic on a curve whose field addition is used both to add and to cancel terms. Each
 * point holds X, a second coordinate L in the Y slot, and a single Z. Slope turns L back into an
 * affine value. Add, Double and Subtract cross-multiply by Z to avoid division where they can, and
 * fall back to normalized affine math when the other point has X = 0. A point with X = 0 is its
 * own negative and doubles to infinity, and every method checks for it early.
 */
namespace Aspose.Cells.GridDesktop
{
    internal sealed partial class CurvePoint5 : NumericBase
    {
        /// <summary>
        /// Builds the new point from the affine coordinates, passing null where the other
        /// constructor calls pass the curve.
        /// </summary>
        protected override IPoint CreateNew()
        {
            return new CurvePoint5(null, AffineXCoord(), AffineYCoord());
        }

        /// <summary>
        /// Computes (L + X)·X and divides by Z only when Z is not one, so a normalized point needs
        /// no division.
        /// </summary>
        public override FieldElement2 Slope()
        {
            FieldElement2 x = RawXCoord();
            FieldElement2 l = RawYCoord();
            // At infinity or at X = 0 the formula would collapse, so the stored L is returned as
            // it is.
            if (IsInfinity() || x.IsZero())
            {
                return l;
            }
            FieldElement2 y = l.Add(x).Multiply(x);
            FieldElement2 z = RawZCoords()[0];
            if (!z.IsOne())
            {
                y = y.Divide(z);
            }
            return y;
        }

        /// <summary>
        /// Compares the low bit of L with the low bit of X. For example, L ending in 1 and X ending
        /// in 0 gives true, and X = 0 always gives false.
        /// </summary>
        protected internal override bool IsOpposite()
        {
            FieldElement2 x = RawXCoord();
            if (x.IsZero())
            {
                return false;
            }
            return !(RawYCoord().TestBitZero() == x.TestBitZero());
        }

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
            FieldContext curve = Curve();
            FieldElement2 x1 = RawXCoord();
            FieldElement2 x2 = other.RawXCoord();
            // Swapping the operands sends a zero-X left point through the x2-is-zero branch below.
            // If both X values are zero, the points cancel.
            if (x1.IsZero())
            {
                if (x2.IsZero())
                {
                    return curve.Infinity();
                }
                return other.Add(this);
            }
            FieldElement2 l1 = RawYCoord();
            FieldElement2 z1 = RawZCoords()[0];
            FieldElement2 l2 = other.RawYCoord();
            FieldElement2 z2 = other.RawZCoords()[0];
            bool z1IsOne = z1.IsOne();
            FieldElement2 u2 = x2;
            FieldElement2 s2 = l2;
            // u and s are X and L cross-multiplied by the other point's Z. Equal projective values
            // then compare equal without any division.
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
            FieldElement2 a = s1.Add(s2);
            FieldElement2 b = u1.Add(u2);
            // B = 0 means the two X values match. A = 0 then means the same point, which is
            // doubled; otherwise the points are opposite and sum to infinity.
            if (b.IsZero())
            {
                if (a.IsZero())
                {
                    return Double();
                }
                return curve.Infinity();
            }
            FieldElement2 x3;
            FieldElement2 z3;
            FieldElement2 l3;
            // A zero-X right point cannot use the projective formulas, so this point is normalized
            // and affine division gives a result with Z = 1.
            if (x2.IsZero())
            {
                IPoint normalized = Normalize();
                x1 = normalized.XCoord();
                FieldElement2 y1 = normalized.Slope();
                FieldElement2 l = y1.Add(l2).Divide(x1);
                x3 = l.Square().Add(l).Add(x1);
                if (x3.IsZero())
                {
                    // A zero X3 yields the special X = 0 point, with the curve's B in the L slot.
                    return new CurvePoint5(curve, x3, curve.B(), IsCompressed());
                }
                l3 = l.Multiply(x1.Add(x3)).Add(x3).Add(y1)
                    .Divide(x3)
                    .Add(x3);
                z3 = curve.FromBigInteger(BigNumber2.One);
            }
            else
            {
                b = b.Square();
                FieldElement2 au1 = a.Multiply(u1);
                FieldElement2 au2 = a.Multiply(u2);
                x3 = au1.Multiply(au2);
                if (x3.IsZero())
                {
                    return new CurvePoint5(curve, x3, curve.B(), IsCompressed());
                }
                l3 = a.Multiply(b);
                if (!z2IsOne)
                {
                    l3 = l3.Multiply(z2);
                }
                z3 = l3;
                // Z3 does not yet include the Z1 factor when it feeds L3 here. Multiplying by Z1
                // only afterwards is what keeps L3 correct.
                l3 = au2.Add(b).SquarePlusProduct(z3, l1.Add(z1));
                if (!z1IsOne)
                {
                    z3 = z3.Multiply(z1);
                }
            }
            return new CurvePoint5(curve, x3, l3, new FieldElement2[1] { z3 }, IsCompressed());
        }

        public override IPoint Double()
        {
            if (IsInfinity())
            {
                return this;
            }
            FieldContext curve = Curve();
            FieldElement2 x1 = RawXCoord();
            if (x1.IsZero())
            {
                // X = 0 marks the point that is its own negative, so its double is infinity.
                return curve.Infinity();
            }
            FieldElement2 l1 = RawYCoord();
            FieldElement2 z1 = RawZCoords()[0];
            bool z1IsOne = z1.IsOne();
            FieldElement2 z1Sq = (z1IsOne ? z1 : z1.Square());
            // Both forms compute L² + L·Z. When Z is one, L·Z reduces to L and a multiply is
            // saved.
            FieldElement2 t = (z1IsOne ? l1.Square().Add(l1) : l1.Add(z1).Multiply(l1));
            if (t.IsZero())
            {
                return new CurvePoint5(curve, t, curve.B(), IsCompressed());
            }
            FieldElement2 x3 = t.Square();
            // The new Z is T·Z², and L3 is built from (L + X)² together with T, Z², Z⁴, X3 and Z3.
            FieldElement2 z3 = (z1IsOne ? t : t.Multiply(z1Sq));
            FieldElement2 sum = l1.Add(x1).Square();
            FieldElement2 z1Pow4 = (z1IsOne ? z1 : z1Sq.Square());
            return new CurvePoint5(curve, x3, sum.Add(t).Add(z1Sq).Multiply(sum)
                .Add(z1Pow4)
                .Add(x3)
                .Add(z3), new FieldElement2[1] { z3 }, IsCompressed());
        }

        /// <summary>
        /// Every branch computes twice this point plus other. For example, an infinite other yields
        /// Double(), and a zero-X this, whose double is infinity, yields other.
        /// </summary>
        public override IPoint Subtract(IPoint other)
        {
            if (IsInfinity())
            {
                return other;
            }
            if (other.IsInfinity())
            {
                return Double();
            }
            FieldContext curve = Curve();
            FieldElement2 x1 = RawXCoord();
            if (x1.IsZero())
            {
                return other;
            }
            FieldElement2 x2 = other.RawXCoord();
            FieldElement2 z2 = other.RawZCoords()[0];
            // The single-pass formula needs other normalized (Z = 1) with nonzero X. Otherwise the
            // doubling and addition are done as separate steps.
            if (x2.IsZero() || !z2.IsOne())
            {
                return Double().Add(other);
            }
            FieldElement2 l1 = RawYCoord();
            FieldElement2 z1 = RawZCoords()[0];
            FieldElement2 l2 = other.RawYCoord();
            FieldElement2 x1Sq = x1.Square();
            FieldElement2 l1Sq = l1.Square();
            FieldElement2 z1Sq = z1.Square();
            FieldElement2 l1z1 = l1.Multiply(z1);
            FieldElement2 t = l1Sq.Add(l1z1);
            FieldElement2 l2Plus1 = l2.AddOne();
            FieldElement2 a = l2Plus1.Multiply(z1Sq).Add(l1Sq).MultiplyPlusProduct(t, x1Sq, z1Sq);
            FieldElement2 x2z1Sq = x2.Multiply(z1Sq);
            FieldElement2 b = x2z1Sq.Add(t).Square();
            // B = 0 with A = 0 means twice this equals other, so the result is other doubled. B =
            // 0 alone means they cancel to infinity.
            if (b.IsZero())
            {
                if (a.IsZero())
                {
                    return other.Double();
                }
                return curve.Infinity();
            }
            if (a.IsZero())
            {
                return new CurvePoint5(curve, a, curve.B(), IsCompressed());
            }
            FieldElement2 x3 = a.Square().Multiply(x2z1Sq);
            FieldElement2 z3 = a.Multiply(b).Multiply(z1Sq);
            FieldElement2 l3 = a.Add(b).Square().MultiplyPlusProduct(t, l2Plus1, z3);
            return new CurvePoint5(curve, x3, l3, new FieldElement2[1] { z3 }, IsCompressed());
        }

        public override IPoint Negate()
        {
            if (IsInfinity())
            {
                return this;
            }
            FieldElement2 x = RawXCoord();
            if (x.IsZero())
            {
                return this;
            }
            FieldElement2 l = RawYCoord();
            FieldElement2 z = RawZCoords()[0];
            // Negation keeps X and Z and replaces L with L + Z. A zero-X point is returned
            // unchanged because it is its own negative.
            return new CurvePoint5(Curve(), x, l.Add(z), new FieldElement2[1] { z }, IsCompressed());
        }
    }
}
