/// <summary>
/// A curve point holding x, y and a single z element, whose group operations run on the raw uint[]
/// limbs of FieldValue through FieldArithmetic3, using scratch arrays from ArrayUtil2. Multiply
/// combines two distinct points and hands equal ones to Next, which derives a new point from one.
/// Compose and Square are built from Next followed by Multiply. Empty operands pass through, and a
/// y meeting aecw, or a zero h with nonzero r, yields context.abhl().
/// </summary>
internal sealed class CurvePoint : PointBase2
{
  internal CurvePoint(CurveContext context, FieldElement x, FieldElement y)
    : base(context, x, y)
  {
  }

  internal CurvePoint(CurveContext context, FieldElement x, FieldElement y, FieldElement[] elements)
    : base(context, x, y, elements)
  {
  }

  /// <summary>
  /// Drops the z element and the context, keeping only the checked x and y.
  /// </summary>
  protected override Operand ReduceToBase() => (Operand) new CurvePoint((CurveContext) null, this.GetFirstChecked(), this.GetSecondChecked());

  public override Operand Multiply(Operand other)
  {
    if (this.IsEmpty())
      return other;
    if (other.IsEmpty())
      return (Operand) this;
    // The same reference goes straight to Next; the later h and r check would reach Next too.
    if ((object) this == (object) other)
      return this.Next();
    CurveContext context = this.GetContext();
    FieldValue x1 = (FieldValue) this.PeekFirst();
    FieldValue y1 = (FieldValue) this.PeekSecond();
    FieldValue x2 = (FieldValue) other.PeekFirst();
    FieldValue y2 = (FieldValue) other.PeekSecond();
    FieldValue z1 = (FieldValue) this.PeekElements()[0];
    FieldValue z2 = (FieldValue) other.PeekElements()[0];
    uint[] wide = ArrayUtil2.eioq();
    uint[] t1 = ArrayUtil2.eiop();
    uint[] t2 = ArrayUtil2.eiop();
    uint[] t3 = ArrayUtil2.eiop();
    bool z1IsOne = z1.aecv();
    uint[] u2;
    uint[] s2;
    // When z1 is one, x2 and y2 serve directly as u2 and s2, skipping four field operations;
    // otherwise both are built into t2 and t1.
    if (z1IsOne)
    {
      u2 = x2.enqt;
      s2 = y2.enqt;
    }
    else
    {
      s2 = t2;
      FieldArithmetic3.dujq(z1.enqt, s2);
      u2 = t1;
      FieldArithmetic3.dujn(s2, x2.enqt, u2);
      FieldArithmetic3.dujn(s2, z1.enqt, s2);
      FieldArithmetic3.dujn(s2, y2.enqt, s2);
    }
    bool z2IsOne = z2.aecv();
    uint[] u1;
    uint[] s1;
    // Mirror case for this point, built into t3 and wide.
    if (z2IsOne)
    {
      u1 = x1.enqt;
      s1 = y1.enqt;
    }
    else
    {
      s1 = t3;
      FieldArithmetic3.dujq(z2.enqt, s1);
      u1 = wide;
      FieldArithmetic3.dujn(s1, x1.enqt, u1);
      FieldArithmetic3.dujn(s1, z2.enqt, s1);
      FieldArithmetic3.dujn(s1, y1.enqt, s1);
    }
    uint[] h = ArrayUtil2.eiop();
    // h must be derived before r is written into t1, because t1 may still hold u2.
    FieldArithmetic3.dujp(u1, u2, h);
    uint[] r = t1;
    FieldArithmetic3.dujp(s1, s2, r);
    // Zero h with zero r means both inputs describe the same point, which Next handles; zero h
    // with nonzero r gives context.abhl().
    if (ArrayUtil2.eioq(h))
    {
      if (ArrayUtil2.eioq(r))
        return this.Next();
      return context.abhl();
    }
    // Scratch reuse depends on order. t2 is overwritten by hSquared and then v only after s2 fed
    // r. wide is reused only after v read u1. x3 takes t3 only after s1 was consumed.
    uint[] hSquared = t2;
    FieldArithmetic3.dujq(h, hSquared);
    uint[] g = ArrayUtil2.eiop();
    FieldArithmetic3.dujn(hSquared, h, g);
    uint[] v = t2;
    FieldArithmetic3.dujn(hSquared, u1, v);
    FieldArithmetic3.dujo(g, g);
    ArrayUtil2.eios(s1, g, wide);
    FieldArithmetic3.dujl(ArrayUtil2.eioq(v, v, g), g);
    FieldValue x3 = new FieldValue(t3);
    FieldArithmetic3.dujq(r, x3.enqt);
    FieldArithmetic3.dujp(x3.enqt, g, x3.enqt);
    FieldValue y3 = new FieldValue(g);
    FieldArithmetic3.dujp(v, x3.enqt, y3.enqt);
    FieldArithmetic3.dujo(y3.enqt, r, wide);
    FieldArithmetic3.dujp(wide, y3.enqt);
    // z3 starts from h and is multiplied by each z that is not one, so two inputs with z equal to
    // one give z3 = h.
    FieldValue z3 = new FieldValue(h);
    if (!z1IsOne)
      FieldArithmetic3.dujn(z3.enqt, z1.enqt, z3.enqt);
    if (!z2IsOne)
      FieldArithmetic3.dujn(z3.enqt, z2.enqt, z3.enqt);
    FieldElement[] elements = new FieldElement[1]{ (FieldElement) z3 };
    return (Operand) new CurvePoint(context, (FieldElement) x3, (FieldElement) y3, elements);
  }

  public override Operand Next()
  {
    if (this.IsEmpty())
      return (Operand) this;
    CurveContext context = this.GetContext();
    FieldValue y1 = (FieldValue) this.PeekSecond();
    if (y1.aecw())
      return context.abhl();
    FieldValue x1 = (FieldValue) this.PeekFirst();
    FieldValue z1 = (FieldValue) this.PeekElements()[0];
    uint[] m = ArrayUtil2.eiop();
    uint[] t1 = ArrayUtil2.eiop();
    uint[] ySquared = ArrayUtil2.eiop();
    FieldArithmetic3.dujq(y1.enqt, ySquared);
    uint[] yFourth = ArrayUtil2.eiop();
    FieldArithmetic3.dujq(ySquared, yFourth);
    bool zIsOne = z1.aecv();
    // With z equal to one, z1's own array stands in for zSquared and is only read.
    uint[] zSquared = z1.enqt;
    if (!zIsOne)
    {
      zSquared = t1;
      FieldArithmetic3.dujq(z1.enqt, zSquared);
    }
    FieldArithmetic3.dujp(x1.enqt, zSquared, m);
    uint[] slope = t1;
    FieldArithmetic3.dujl(x1.enqt, zSquared, slope);
    FieldArithmetic3.dujn(slope, m, slope);
    FieldArithmetic3.dujl(ArrayUtil2.eioq(slope, slope, slope), slope);
    uint[] s = ySquared;
    FieldArithmetic3.dujn(ySquared, x1.enqt, s);
    FieldArithmetic3.dujl(BitOps.cefp(6, s, 2, 0U), s);
    FieldArithmetic3.dujl(BitOps.cefk(6, yFourth, 3, 0U, m), m);
    // x3 takes over yFourth's array, y3 takes s's and z3 takes slope's, each after that array's
    // last use as an input.
    FieldValue x3 = new FieldValue(yFourth);
    FieldArithmetic3.dujq(slope, x3.enqt);
    FieldArithmetic3.dujp(x3.enqt, s, x3.enqt);
    FieldArithmetic3.dujp(x3.enqt, s, x3.enqt);
    FieldValue y3 = new FieldValue(s);
    FieldArithmetic3.dujp(s, x3.enqt, y3.enqt);
    FieldArithmetic3.dujn(y3.enqt, slope, y3.enqt);
    FieldArithmetic3.dujp(y3.enqt, m, y3.enqt);
    FieldValue z3 = new FieldValue(slope);
    FieldArithmetic3.dujr(y1.enqt, z3.enqt);
    if (!zIsOne)
      FieldArithmetic3.dujn(z3.enqt, z1.enqt, z3.enqt);
    return (Operand) new CurvePoint(context, (FieldElement) x3, (FieldElement) y3, new FieldElement[1]
    {
      (FieldElement) z3
    });
  }

  /// <summary>
  /// Same reference goes to Square. An empty this returns other, an empty other returns Next of
  /// this, and a y meeting aecw returns other. Otherwise Next is combined with other.
  /// </summary>
  public override Operand Compose(Operand other)
  {
    if ((object) this == (object) other)
      return this.Square();
    if (this.IsEmpty())
      return other;
    if (other.IsEmpty())
      return this.Next();
    return this.PeekSecond().aecw() ? other : this.Next().Multiply(other);
  }

  public override Operand Square()
  {
    // Next of this combined with this; empty points and points whose y meets aecw are returned
    // unchanged.
    return this.IsEmpty() || this.PeekSecond().aecw() ? (Operand) this : this.Next().Multiply((Operand) this);
  }

  public override Operand Negate()
  {
    // Keeps x and the z elements and replaces y by its aedd() result.
    return this.IsEmpty() ? (Operand) this : (Operand) new CurvePoint(this.GetContext(), this.PeekFirst(), (FieldElement) this.PeekSecond().aedd(), this.PeekElements());
  }
}
