internal sealed partial class ProjectivePoint2 : NumericBase
    {
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override IPoint Clone()
        {
            // The copy takes the affine x and y, with null where other constructor calls pass the
            // curve.
            return new ProjectivePoint2(null, this.GetAffineX(), this.GetAffineY());

        }
        public override FieldElement2 ComputeSum()
        {
            FieldElement2 point = this.GetRawX();
            FieldElement2 r = this.GetRawY();

            // For infinity or a zero X the raw Y is returned unchanged.
            if (this.IsInfinity() || point.IsZero())
            {
                return r;
            }

            // Otherwise the result is (Y + X) * X, divided by Z unless Z is one.
            FieldElement2 res = r.Add(point).Multiply(point);

            FieldElement2 reference = this.GetRawZ()[0];

            if (!reference.IsOne())
            {
                res = res.Divide(reference);
            }
            return res;
        }
        protected internal override bool HasDistinctCoordinates()
        {

            // Returns false for a zero X; otherwise returns true when the lowest bits of Y and X
            // differ.
            FieldElement2 point = this.GetRawX();
            if (point.IsZero())
            {
                return false;
            }


            return this.GetRawY().TestBitZero() != point.TestBitZero();
        }
        public override IPoint Add(IPoint op)
        {
            if (this.IsInfinity())
            {
                return op;
            }
            if (op.IsInfinity())
            {
                return this;
            }

            FieldContext field = this.GetCurve();

            FieldElement2 point1 = this.GetRawX();
            FieldElement2 point2 = op.GetRawX();

            // A zero X on this side swaps the operands, so the code below always has a nonzero
            // first X. Two zero X values give infinity.
            if (point1.IsZero())
            {
                if (point2.IsZero())
                {
                    return field.GetInfinity();
                }
                return op.Add(this);
            }

            FieldElement2 r1 = this.GetRawY();
            FieldElement2 reference1 = this.GetRawZ()[0];
            FieldElement2 r2 = op.GetRawY();
            FieldElement2 reference2 = op.GetRawZ()[0];

            bool ore1 = reference1.IsOne();

            // Cross-multiplying by the other point's Z gives a common denominator: u1 = X1*Z2, u2
            // = X2*Z1, and likewise for Y. The multiplication is skipped when a Z is one.
            FieldElement2 u2 = point2;
            FieldElement2 s2 = r2;
            if (!ore1)
            {
                u2 = u2.Multiply(reference1);
                s2 = s2.Multiply(reference1);
            }

            bool ore2 = reference2.IsOne();

            FieldElement2 u1 = point1;
            FieldElement2 s1 = r1;
            if (!ore2)
            {
                u1 = u1.Multiply(reference2);
                s1 = s1.Multiply(reference2);
            }

            FieldElement2 sumS = s1.Add(s2);
            FieldElement2 sumU = u1.Add(u2);

            // A zero sum of scaled X values is treated as equal x. Then a zero sum of scaled Y
            // means the same point and goes to Double, and otherwise the result is infinity.
            if (sumU.IsZero())
            {
                if (sumS.IsZero())
                {
                    return this.Double();
                }
                return field.GetInfinity();
            }

            FieldElement2 x3;
            FieldElement2 l3;
            FieldElement2 z3;

            // When op's X is zero, this point is normalized and the result is built in affine form
            // from a slope, with Z set to one.
            if (point2.IsZero())
            {
                IPoint normalized = this.Normalize();
                FieldElement2 x1 = normalized.GetX();
                FieldElement2 y1 = normalized.ComputeSum();
                FieldElement2 slope = y1.Add(r2).Divide(x1);

                x3 = slope.Square().Add(slope).Add(x1).Add(field.GetA());
                if (x3.IsZero())
                {
                    // A zero result x yields the point with x zero and second coordinate equal to
                    // the square root of the curve's b.
                    return new ProjectivePoint2(field, x3, field.GetB().Sqrt(), this.IsCompressed());
                }

                l3 = slope.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
                z3 = field.FromBigInteger(BigNumber2.One);
            }
            else
            {
                // General case: X3 = (sumS*u1)(sumS*u2) and Z3 = sumS * sumU², times each Z that
                // is not one. The second coordinate comes from SquarePlusProduct.
                sumU = sumU.Square();
                FieldElement2 su1 = sumS.Multiply(u1);
                FieldElement2 su2 = sumS.Multiply(u2);

                x3 = su1.Multiply(su2);
                if (x3.IsZero())
                {
                    return new ProjectivePoint2(field, x3, field.GetB().Sqrt(), this.IsCompressed());
                }

                FieldElement2 product = sumS.Multiply(sumU);
                if (!ore2)
                {
                    product = product.Multiply(reference2);
                }

                l3 = su2.Add(sumU).SquarePlusProduct(product, r1.Add(reference1));

                z3 = product;
                if (!ore1)
                {
                    z3 = z3.Multiply(reference1);
                }
            }

            // The result keeps this point's compression flag.
            return new ProjectivePoint2(field, x3, l3, new FieldElement2[] { z3 }, this.IsCompressed());
        }

        public override IPoint Double()
        {
            // Infinity doubles to itself, and a zero X doubles to infinity.
            if (this.IsInfinity())
            {
                return this;
            }
            var point = this.GetRawX();
            if (point.IsZero())
            {
                return this.GetCurve().GetInfinity();
            }
            var field = this.GetCurve();
            var r = this.GetRawY();
            var reference = this.GetRawZ()[0];
            var refIsO = reference.IsOne();
            // Products with Z or Z² are skipped when Z is one.
            var refx = refIsO ? r : r.Multiply(reference);

            var d = refIsO ? reference : reference.Square();

            var refadd = field.GetA();


            var other = refIsO ? refadd : refadd.Multiply(d);
            FieldElement2 x = r.Square().Add(refx).Add(other);

            if (x.IsZero())
            {
                return new ProjectivePoint2(field, x, field.GetB().Sqrt(), this.IsCompressed());
            }

            FieldElement2 f = x.Square();
            FieldElement2 f2 = refIsO ? x : x.Multiply(d);

            FieldElement2 c = (refIsO ? point : point.Multiply(reference)).SquarePlusProduct(x, refx).Add(f).Add(f2);
            // Result: X = x², second coordinate c, and Z = x * Z², or just x when Z is one.
            return new ProjectivePoint2(field, f, c, new FieldElement2[] { f2 }, this.IsCompressed());

        }
        public override IPoint Subtract(IPoint op)
        {
            if (this.IsInfinity())
            {
                return op;
            }

            if (op.IsInfinity())
            {
                return this.Double();
            }
            FieldContext field = this.GetCurve();

            FieldElement2 point = this.GetRawX();
            if (point.IsZero())
            {
                return op;
            }

            FieldElement2 point1 = op.GetRawX();

            FieldElement2 reference2 = op.GetRawZ()[0];

            // The combined formula below needs op to have a nonzero X and Z equal to one. Other
            // cases are computed as Double of this, plus op.
            if (point1.IsZero() || !reference2.IsOne())
            {
                return this.Double().Add(op);
            }
            FieldElement2 r1 = this.GetRawY();
            FieldElement2 reference1 = this.GetRawZ()[0];

            FieldElement2 r2 = op.GetRawY();

            // X1², Y1², Z1² and Y1*Z1 are shared by t, a and b below.
            FieldElement2 pointSquared = point.Square();
            FieldElement2 r1Squared = r1.Square();
            FieldElement2 reference1Squared = reference1.Square();
            FieldElement2 r1r = r1.Multiply(reference1);

            FieldElement2 t = field.GetA().Multiply(reference1Squared).Add(r1Squared).Add(r1r);

            FieldElement2 r2Plus1 = r2.AddOne();
            FieldElement2 a = field.GetA().Add(r2Plus1).Multiply(reference1Squared).Add(r1Squared)
                .MultiplyPlusProduct(t, pointSquared, reference1Squared);

            FieldElement2 scaledPoint1 = point1.Multiply(reference1Squared);
            FieldElement2 b = scaledPoint1.Add(t).Square();

            // A zero b with zero a returns op doubled, and a zero b alone returns infinity. A zero
            // a gives the zero-x point, as in Add.
            if (b.IsZero())
            {
                if (a.IsZero())
                {
                    return op.Double();
                }
                return field.GetInfinity();
            }
            if (a.IsZero())
            {
                return new ProjectivePoint2(field, a, field.GetB().Sqrt(), this.IsCompressed());
            }

            FieldElement2 x3 = a.Square().Multiply(scaledPoint1);
            FieldElement2 z3 = a.Multiply(b).Multiply(reference1Squared);
            FieldElement2 l3 = a.Add(b).Square().MultiplyPlusProduct(t, r2Plus1, z3);

            return new ProjectivePoint2(field, x3, l3, new FieldElement2[] { z3 }, this.IsCompressed());
        }

        public override IPoint Negate()
        {
            if (this.IsInfinity())
            {
                return this;
            }
            var point = this.GetRawX();
            // Infinity and points with zero X are returned unchanged.
            if (point.IsZero())
            {
                return this;
            }
            var r = this.GetRawY();
            FieldElement2 reference = this.GetRawZ()[0];

            // Negation keeps X and Z and adds Z to the second coordinate.
            return new ProjectivePoint2(this.GetCurve(), point, r.Add(reference), new[] { reference }, this.IsCompressed());

        }
    }
