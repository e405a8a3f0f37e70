/// <summary>
/// Point arithmetic with Jacobian-style coordinates: x, y and one z in PeekElements()[0], all field
/// work done on word arrays through Curve160Field. Add scales both points to a common z, skipping
/// the work when a z is one. It then finds the differences h and r and builds the new x, y and z
/// from them. Double, Triple and AddDoubled build on the same pieces, the latter two as Double
/// followed by Add. Scratch arrays are heavily reused, so the order of steps decides which values
/// are still intact.
/// </summary>
internal sealed class ProjectiveCurvePoint : PointBase2
{
  public override Operand Add(Operand other)
  {
    // An empty point acts as the identity, so either side being empty returns the other.
    if (IsEmpty())
      return other;
    if (other.IsEmpty())
    {
      return (Operand) this;
    }
    if (this == other)
      return Double();
    CurveContext doc = GetContext();
    BinaryFieldElement3 x1 = (BinaryFieldElement3) this.PeekFirst();
    BinaryFieldElement3 y1 = (BinaryFieldElement3) PeekSecond();
    BinaryFieldElement3 x2 = (BinaryFieldElement3) other.PeekFirst();
    BinaryFieldElement3 y2 = (BinaryFieldElement3) other.PeekSecond();
    BinaryFieldElement3 z1 = (BinaryFieldElement3) this.PeekElements()[0];
    BinaryFieldElement3 z2 = (BinaryFieldElement3) other.PeekElements()[0];
    // Buffers are shared: t1 holds u2 until r replaces it, t2 holds s2 until h² replaces it, and
    // wide holds u1 until bktz writes into it.
    uint[] wide = BigIntFactory.bkty();
    uint[] t1 = BigIntFactory.bktx();
    uint[] t2 = BigIntFactory.bktx();
    uint[] t3 = BigIntFactory.bktx();
    bool z1IsOne = z1.IsOne();
    uint[] u2;
    uint[] s2;
    // A z1 of one leaves x2 and y2 unscaled; otherwise u2 = z1²·x2 and s2 = z1³·y2.
    if (z1IsOne)
    {
      u2 = x2.Words;
      s2 = y2.Words;
    }
    else
    {
      s2 = t2;
      Curve160Field.SquareModulo(z1.Words, s2);
      u2 = t1;
      Curve160Field.MultiplyModulo(s2, x2.Words, u2);
      Curve160Field.MultiplyModulo(s2, z1.Words, s2);
      Curve160Field.MultiplyModulo(s2, y2.Words, s2);
    }
    // The mirror step gives u1 = z2²·x1 and s1 = z2³·y1, so both points now share one scale.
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
      Curve160Field.SquareModulo(z2.Words, s1);
      u1 = wide;
      Curve160Field.MultiplyModulo(s1, x1.Words, u1);
      Curve160Field.MultiplyModulo(s1, z2.Words, s1);
      Curve160Field.MultiplyModulo(s1, y1.Words, s1);
    }
    uint[] h = BigIntFactory.bktx();
    Curve160Field.SubtractModulo(u1, u2, h);
    uint[] r = t1;
    Curve160Field.SubtractModulo(s1, s2, r);
    // A zero h means equal x after scaling: with r also zero the points match and are doubled,
    // otherwise they are opposite and doc.abhl() is returned.
    if (BigIntFactory.bkty(h))
    {
      if (BigIntFactory.bkty(r))
        return Double();
      return doc.abhl();
    }
    uint[] hSquared = t2;
    Curve160Field.SquareModulo(h, hSquared);
    uint[] g = BigIntFactory.bktx();
    Curve160Field.MultiplyModulo(hSquared, h, g);
    uint[] v = t2;
    Curve160Field.MultiplyModulo(hSquared, u1, v);
    // g becomes −h³; bktz then combines s1 with g into wide, which has to come after u1, also kept
    // in wide, was read for v.
    Curve160Field.NegateOrZero(g, g);
    BigIntFactory.bktz(s1, g, wide);
    Curve160Field.ReduceOverflow(BigIntFactory.bkty(v, v, g), g);
    // x3 takes over t3 once s1 has been read, and becomes r² − g.
    BinaryFieldElement3 x3 = new BinaryFieldElement3(t3);
    Curve160Field.SquareModulo(r, x3.Words);
    Curve160Field.SubtractModulo(x3.Words, g, x3.Words);
    // y3 reuses g's buffer after x3 has read it; it starts as v − x3, is combined with r into
    // wide, and ReduceWide writes the final value.
    BinaryFieldElement3 y3 = new BinaryFieldElement3(g);
    Curve160Field.SubtractModulo(v, x3.Words, y3.Words);
    Curve160Field.SubtractModuloOrder(y3.Words, r, wide);
    Curve160Field.ReduceWide(wide, y3.Words);
    // z3 reuses h's buffer: it is h times each z that is not one, so h alone when both are one.
    BinaryFieldElement3 z3 = new BinaryFieldElement3(h);
    if (!z1IsOne)
      Curve160Field.MultiplyModulo(z3.Words, z1.Words, z3.Words);
    if (!z2IsOne)
      Curve160Field.MultiplyModulo(z3.Words, z2.Words, z3.Words);
    return (Operand) new ProjectiveCurvePoint(doc, (FieldElement) x3, (FieldElement) y3, new FieldElement[1]
    {
      (FieldElement) z3
    });
  }

  public override Operand Double()
  {
    if (IsEmpty())
      return (Operand) this;
    CurveContext doc = GetContext();
    BinaryFieldElement3 y1 = (BinaryFieldElement3) PeekSecond();
    // A zero y gives a vertical tangent, so doubling yields doc.abhl().
    if (y1.IsZero())
      return doc.abhl();
    BinaryFieldElement3 x1 = (BinaryFieldElement3) this.PeekFirst();
    BinaryFieldElement3 z1 = (BinaryFieldElement3) this.PeekElements()[0];
    uint[] t1 = BigIntFactory.bktx();
    uint[] t2 = BigIntFactory.bktx();
    uint[] ySquared = BigIntFactory.bktx();
    Curve160Field.SquareModulo(y1.Words, ySquared);
    uint[] yFourth = BigIntFactory.bktx();
    Curve160Field.SquareModulo(ySquared, yFourth);
    bool zIsOne = z1.IsOne();
    // When z is one, z² equals z, so its words are used directly and t2 stays free.
    uint[] zSquared = z1.Words;
    if (!zIsOne)
    {
      zSquared = t2;
      Curve160Field.SquareModulo(z1.Words, zSquared);
    }
    // m is built as (x + z²)(x − z²) and then grown through bkty(m, m, m) with ReduceOverflow.
    Curve160Field.SubtractModulo(x1.Words, zSquared, t1);
    uint[] m = t2;
    Curve160Field.AddModulo(x1.Words, zSquared, m);
    Curve160Field.MultiplyModulo(m, t1, m);
    Curve160Field.ReduceOverflow(BigIntFactory.bkty(m, m, m), m);
    // s reuses ySquared's buffer as x·y² before cefp shifts it, and t1, no longer needed for x −
    // z², is rebuilt from yFourth by cefk.
    uint[] s = ySquared;
    Curve160Field.MultiplyModulo(ySquared, x1.Words, s);
    Curve160Field.ReduceOverflow(BitOps.cefp(5, s, 2, 0U), s);
    Curve160Field.ReduceOverflow(BitOps.cefk(5, yFourth, 3, 0U, t1), t1);
    // x3 takes over yFourth's buffer after cefk has read it, and becomes m² − 2s.
    BinaryFieldElement3 x3 = new BinaryFieldElement3(yFourth);
    Curve160Field.SquareModulo(m, x3.Words);
    Curve160Field.SubtractModulo(x3.Words, s, x3.Words);
    Curve160Field.SubtractModulo(x3.Words, s, x3.Words);
    BinaryFieldElement3 y3 = new BinaryFieldElement3(s);
    Curve160Field.SubtractModulo(s, x3.Words, y3.Words);
    Curve160Field.MultiplyModulo(y3.Words, m, y3.Words);
    Curve160Field.SubtractModulo(y3.Words, t1, y3.Words);
    // z3 reuses m's buffer after y3 used m; it starts from y1 and is scaled by z1 unless z1 is
    // one.
    BinaryFieldElement3 z3 = new BinaryFieldElement3(m);
    Curve160Field.CopyReduced(y1.Words, z3.Words);
    if (!zIsOne)
      Curve160Field.MultiplyModulo(z3.Words, z1.Words, z3.Words);
    return (Operand) new ProjectiveCurvePoint(doc, (FieldElement) x3, (FieldElement) y3, new FieldElement[1]
    {
      (FieldElement) z3
    });
  }

  public override Operand AddDoubled(Operand other)
  {
    if (this == other)
      return this.Triple();
    if (IsEmpty())
      return other;
    if (other.IsEmpty())
    {
      return this.Double();
    }
    // Double turns a zero-y point into doc.abhl(), so the doubled term drops out and other is
    // returned.
    if (PeekSecond().IsZero())
      return other;
    return this.Double().Add(other);
  }

  public override Operand Triple()
  {
    if (IsEmpty() || PeekSecond().IsZero())
      return (Operand) this;
    return this.Double().Add((Operand) this);
  }

  public override Operand Negate()
  {
    // Only y is negated; x and the z elements are passed on as read.
    if (IsEmpty())
      return (Operand) this;
    uint[] negY = BigIntFactory.bktx();
    Curve160Field.NegateOrZero(((BinaryFieldElement3) PeekSecond()).Words, negY);
    return (Operand) new ProjectiveCurvePoint(GetContext(), (FieldElement) PeekFirst(), (FieldElement) new BinaryFieldElement3(negY), (FieldElement[]) PeekElements());
  }

  internal ProjectiveCurvePoint(CurveContext curve, FieldElement x, FieldElement y)
    : base(curve, x, y)
  {
  }

  internal ProjectiveCurvePoint(CurveContext curve, FieldElement x, FieldElement y, FieldElement[] zs)
    : base(curve, x, y, zs)
  {
  }

  /// <summary>
  /// Rebuilds the point from the checked x and y with a null curve context and no z elements.
  /// </summary>
  protected override Operand CreateInstance()
  {
    return (Operand) new ProjectiveCurvePoint((CurveContext) null, this.GetFirstChecked(), this.GetSecondChecked());
  }
}
