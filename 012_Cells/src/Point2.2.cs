internal sealed partial class Point2 : CurvePointBase
{
    protected override IPoint CreateIdentity() => (IPoint) new Point2((FieldContext) null, this.brqv(), this.brqw());

    public override IPoint Add(IPoint other)
    {
      // Each brre() check returns the other operand unchanged, and the same reference is sent to
      // Double().
      if (this.brre())
        return other;
      if (other.brre())
        return (IPoint) this;
      if (this == other)
        return this.Double();
      FieldContext curve = this.brqt();
      FieldElement x1 = (FieldElement) this.brqz();
      FieldElement y1 = (FieldElement) this.brra();
      FieldElement x2 = (FieldElement) other.brqz();
      FieldElement y2 = (FieldElement) other.brra();
      FieldElement z1 = (FieldElement) this.brrb()[0];
      FieldElement z2 = (FieldElement) other.brrb()[0];
      uint[] wide = ArrayOps3.qjg();
      uint[] temp1 = ArrayOps3.qjf();
      uint[] temp2 = ArrayOps3.qjf();
      uint[] temp3 = ArrayOps3.qjf();
      bool z1IsOne = z1.llg();
      uint[] u2;
      uint[] s2;
      // When llg() holds for z1, the x2 and y2 arrays are used as they are. Otherwise u2 is
      // written into temp1 and s2 into temp2.
      if (z1IsOne)
      {
        u2 = x2.xxa;
        s2 = y2.xxa;
      }
      else
      {
        s2 = temp2;
        FieldOps.asin(z1.xxa, s2);
        u2 = temp1;
        FieldOps.asil(s2, x2.xxa, u2);
        FieldOps.asil(s2, z1.xxa, s2);
        FieldOps.asil(s2, y2.xxa, s2);
      }
      bool z2IsOne = z2.llg();
      uint[] u1;
      uint[] s1;
      // The same shortcut applies for z2, with u1 written into wide and s1 into temp3.
      if (z2IsOne)
      {
        u1 = x1.xxa;
        s1 = y1.xxa;
      }
      else
      {
        s1 = temp3;
        FieldOps.asin(z2.xxa, s1);
        u1 = wide;
        FieldOps.asil(s1, x1.xxa, u1);
        FieldOps.asil(s1, z2.xxa, s1);
        FieldOps.asil(s1, y1.xxa, s1);
      }
      uint[] h = ArrayOps3.qjf();
      FieldOps.asin(u1, u2, h);
      // temp1 is reused for r only after u2's last read above. temp2 and wide are reused the same
      // way later, so moving any step earlier would overwrite a value that is still needed.
      uint[] r = temp1;
      FieldOps.asin(s1, s2, r);
      // When qjg holds for h, no new point is built. Double() is returned if qjg also holds for r,
      // and curve.ltx() otherwise.
      if (ArrayOps3.qjg(h))
      {
        if (ArrayOps3.qjg(r))
          return this.Double();
        return (IPoint) curve.ltx();
      }
      uint[] hSquared = temp2;
      FieldOps.asin(h, hSquared);
      uint[] g = ArrayOps3.qjf();
      FieldOps.asil(hSquared, h, g);
      uint[] v = temp2;
      FieldOps.asil(hSquared, u1, v);
      FieldOps.asil(g, g);
      ArrayOps3.qji(s1, g, wide);
      FieldOps.asij(ArrayOps3.qjg(v, v, g), g);
      // temp3 held s1, which qji read for the last time just above, so it can now take x3.
      FieldElement x3 = new FieldElement(temp3);
      FieldOps.asin(r, x3.xxa);
      FieldOps.asin(x3.xxa, g, x3.xxa);
      FieldElement y3 = new FieldElement(g);
      FieldOps.asin(v, x3.xxa, y3.xxa);
      FieldOps.asim(y3.xxa, r, wide);
      FieldOps.asim(wide, y3.xxa);
      // z3 starts from h and takes z1 and z2 through asil only when they were not llg(), the same
      // test that chose the shortcuts above.
      FieldElement z3 = new FieldElement(h);
      if (!z1IsOne)
        FieldOps.asil(z3.xxa, z1.xxa, z3.xxa);
      if (!z2IsOne)
        FieldOps.asil(z3.xxa, z2.xxa, z3.xxa);
      FieldElement2[] zs = new FieldElement2[1]{ (FieldElement2) z3 };
      // brrf() is carried over to the result unchanged.
      return (IPoint) new Point2(curve, (FieldElement2) x3, (FieldElement2) y3, zs, this.brrf());
    }

    public override IPoint Double()
    {
      // A brre() point is returned as it is, and a point whose y passes llf() gives curve.ltx().
      if (this.brre())
        return (IPoint) this;
      FieldContext curve = this.brqt();
      FieldElement y1 = (FieldElement) this.brra();
      if (y1.llf())
        return (IPoint) curve.ltx();
      FieldElement x1 = (FieldElement) this.brqz();
      FieldElement z1 = (FieldElement) this.brrb()[0];
      uint[] t1 = ArrayOps3.qjf();
      uint[] t2 = ArrayOps3.qjf();
      uint[] y1Squared = ArrayOps3.qjf();
      FieldOps.asin(y1.xxa, y1Squared);
      uint[] t = ArrayOps3.qjf();
      FieldOps.asin(y1Squared, t);
      bool z1IsOne = z1.llg();
      // When llg() is true, z1's own array stands in for z1Squared and the asin step is skipped.
      uint[] z1Squared = z1.xxa;
      if (!z1IsOne)
      {
        z1Squared = t2;
        FieldOps.asin(z1.xxa, z1Squared);
      }
      FieldOps.asin(x1.xxa, z1Squared, t1);
      uint[] m = t2;
      FieldOps.asij(x1.xxa, z1Squared, m);
      FieldOps.asil(m, t1, m);
      FieldOps.asij(ArrayOps3.qjg(m, m, m), m);
      // y1Squared is reused as s, with itself as the first input, because t was already made from
      // it. t1 is likewise overwritten at the shift step only after m has used it.
      uint[] s = y1Squared;
      FieldOps.asil(y1Squared, x1.xxa, s);
      FieldOps.asij(ShiftOps.ypu(6, s, 2, 0U), s);
      FieldOps.asij(ShiftOps.yps(6, t, 3, 0U, t1), t1);
      FieldElement x3 = new FieldElement(t);
      FieldOps.asin(m, x3.xxa);
      FieldOps.asin(x3.xxa, s, x3.xxa);
      FieldOps.asin(x3.xxa, s, x3.xxa);
      FieldElement y3 = new FieldElement(s);
      FieldOps.asin(s, x3.xxa, y3.xxa);
      FieldOps.asil(y3.xxa, m, y3.xxa);
      FieldOps.asin(y3.xxa, t1, y3.xxa);
      FieldElement z3 = new FieldElement(m);
      FieldOps.asio(y1.xxa, z3.xxa);
      if (!z1IsOne)
        FieldOps.asil(z3.xxa, z1.xxa, z3.xxa);
      return (IPoint) new Point2(curve, (FieldElement2) x3, (FieldElement2) y3, new FieldElement2[1]{ (FieldElement2) z3 }, this.brrf());
    }

    public override IPoint Subtract(IPoint other)
    {
      // In the general case this returns Double().Add(other). The shortcuts give Halve() for the
      // same reference, other when this is brre(), Double() when other is brre(), and other when
      // this point's y passes llf().
      if (this == other)
        return this.Halve();
      if (this.brre())
        return other;
      if (other.brre())
        return this.Double();
      return this.brra().llf() ? other : this.Double().Add(other);
    }

    /// <summary>
    /// Computes Double().Add(this), and returns this unchanged when it is brre() or its y passes
    /// llf().
    /// </summary>
    public override IPoint Halve() => !this.brre() && !this.brra().llf() ? this.Double().Add((IPoint) this) : (IPoint) this;

    /// <summary>
    /// Keeps x, the z array and brrf(), and replaces only y with its lln() result.
    /// </summary>
    public override IPoint Normalize() => this.brre() ? (IPoint) this : (IPoint) new Point2(this.brqt(), this.brqz(), this.brra().lln(), this.brrb(), this.brrf());
}
