/// <summary>
/// Holds several unrelated internal types. BookmarkNode and LabelLayout keep layout state for
/// drawable items, and MathFractionBarProps decides which math nodes it applies to. MathExpression
/// adds, doubles, double-and-adds and negates curve points, picking its formula from the curve's
/// GetCurveKind. BibliographyHasher folds every bibliography, source and contributor field into one
/// int. IResourceResolver gives each key a stable name that no other key has. CompositeSegment
/// pairs a key with an element and an optional trailing collection, and builds them into a value
/// collection.
/// </summary>
internal abstract class BookmarkNode : Drawable
{
    private readonly string name;
    /// <summary>
    /// Stays null until SetLabel is called; unlike name, it can change after construction.
    /// </summary>
    private string label;

    /// <summary>
    /// Starts at 0 until SetOrder is called.
    /// </summary>
    private int order;

    private System.Drawing.RectangleF bounds;

    private readonly ColorValue2 style;

    private readonly ColorValue2 format;

    /// <summary>
    /// Nodes start visible.
    /// </summary>
    private bool visible = true;

    protected BookmarkNode(System.Drawing.RectangleF bounds, string name, ColorValue2 format, ColorValue2 style)
    {
        this.bounds = bounds;
        this.name = name;
        this.format = format;
        // A style for which dicj() returns true is replaced by the shared DefaultStyle, and any
        // other style is kept as passed. DefaultStyle is a static field, so it is set before the
        // first instance constructor runs even though it is declared below.
        this.style = style.dicj() ? DefaultStyle : style;
    }
    private static readonly ColorValue2 DefaultStyle = ColorValue2.dibu;

    /// <summary>
    /// Uses Bottom, which RectangleF computes as Y plus Height. Bounds at (10, 20) sized 30 by 40
    /// give the point (10, 60).
    /// </summary>
    [ZenbeMex.XAttr.DisplayNameAttribute]
    public System.Drawing.PointF GetBottomLeft() => new System.Drawing.PointF(GetBounds().Left, GetBounds().Bottom);

    [ZenbeMex.XAttr.DisplayNameAttribute]
    public System.Drawing.RectangleF GetBounds() => bounds;
    public void SetBounds(System.Drawing.RectangleF value) => bounds = value;

    public string GetName() => name;

    public string GetLabel() => label;
    public void SetLabel(string value) => label = value;

    public bool IsVisible() => visible;
    public void SetVisible(bool value) => visible = value;

    public ColorValue2 GetFormat() => format;

    /// <summary>
    /// Returns DefaultStyle instead of the constructor argument when that argument's dicj() was
    /// true.
    /// </summary>
    public ColorValue2 GetStyle() => style;

    public int GetOrder() => order;
    public void SetOrder(int value) => order = value;
}

internal sealed class MathFractionBarProps : MathNode
{
    public MathFractionBarProps()
    {
    }

    internal override bool Matches(ZenbeMex.Node node)
    {
        // The base test is tried first, and the OfficeMath check runs only when it rejects the
        // node.
        if (base.Matches(node))
        {
            return true;
        }

        // The cast to OfficeMath is reached only after the NodeType test succeeds, because &&
        // short-circuits. Any other node type returns false.
        return node.NodeType == ZenbeMex.NodeType.OfficeMath && ((ZenbeMex.Math.OfficeMath)node).fgyi().ObjectType() == ZenbeMex.Math.MathObjectType.Limit;
    }

    /// <summary>
    /// Reports UpperLimit as its own object type, while Matches accepts OfficeMath nodes whose
    /// fgyi() object reports Limit.
    /// </summary>
    internal override ZenbeMex.Math.MathObjectType ObjectType() => ZenbeMex.Math.MathObjectType.UpperLimit;
}

internal sealed class MathExpression : ExpressionBase
{
    internal MathExpression(ExpressionContext curve, FieldElement x, FieldElement y) : base(curve, x, y)
    {
        // Either both coordinates are given or neither is. One null and one not throws
        // ArgumentException, while both null passes.
        if ((x == null) != (y == null))
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077774748));
        }

        if (x != null)
        {
            // Both coordinates go through CheckCompatible, and then x is checked against the
            // curve's coefficient A when a curve is present. With a null curve only x and y are
            // compared.
            BinaryFieldElement6.CheckCompatible(x, y);
            if (curve != null)
            {
                BinaryFieldElement6.CheckCompatible(x, curve.GetCoefficientA());
            }
        }
    }
    /// <summary>
    /// Does no null or compatibility checks of its own and leaves all of that to the base
    /// constructor.
    /// </summary>
    internal MathExpression(ExpressionContext curve, FieldElement x, FieldElement y, FieldElement[] zs) : base(curve, x, y, zs)
    {
    }

    /// <summary>
    /// Builds a new point from the affine coordinates with no curve attached. Because the curve is
    /// null, the checking constructor compares only x with y.
    /// </summary>
    protected override Expression3 DoublePoint() => new MathExpression(null, GetAffineX(), GetAffineY());

    [System.Runtime.CompilerServices.SpecialName]
    public override FieldElement GetY()
    {
        // Kinds 5 and 6 keep a value other than y in the y slot (named l here), so y has to be
        // rebuilt. Every other kind returns the stored y unchanged.
        int coordCount = GetCoordCount();
        switch (coordCount)
        {
            case 5:
            case 6:
                {
                    FieldElement x = GetXUnchecked();
                    FieldElement l = GetYUnchecked();

                    // At infinity or when x is zero, the stored value is returned as is.
                    if (IsInfinity() || x.IsZero())
                    {
                        return l;
                    }

                    // y is (l + x) times x. For kind 6 it is then divided by the first Z
                    // coordinate unless that Z is one, so a kind 6 point with Z = 1 gives the same
                    // y as kind 5.
                    FieldElement y = l.Add(x).Multiply(x);
                    if (6 == coordCount)
                    {
                        FieldElement z = ZCoordsInternal()[0];
                        if (!z.IsOne())
                        {
                            y = y.Divide(z);
                        }
                    }

                    return y;
                }
            default:
                return GetYUnchecked();
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override bool IsCompressed()
    {
        FieldElement x = GetXUnchecked();

        // A zero x never reports compression, and this test also keeps the default branch from
        // dividing by zero.
        if (x.IsZero())
        {
            return false;
        }

        FieldElement y = GetYUnchecked();
        switch (GetCoordCount())
        {
            case 5:
            case 6:
                // For kinds 5 and 6 the flag is whether y and x differ in IsEven. Other kinds
                // divide y by x and report whether that quotient IsEven.
                return y.IsEven() != x.IsEven();
            default:
                return y.Divide(x).IsEven();
        }
    }

    /// <summary>
    /// Adds two points by the formula for the curve's coordinate kind, and returns the other
    /// operand when either one is infinity. Each branch first tests whether the points share an x,
    /// in scaled form for projective kinds. If y is also shared, the points are equal and the work
    /// goes to Twice. Otherwise they are inverses and the result is the curve's infinity.
    /// </summary>
    public override Expression3 AddPoint(Expression3 other)
    {
        if (IsInfinity())
        {
            return other;
        }

        if (other.IsInfinity())
        {
            return this;
        }

        ExpressionContext curve = GetCurve();
        int curveKind = curve.GetCurveKind();
        FieldElement x1 = GetXUnchecked();
        FieldElement x2 = other.GetXUnchecked();

        switch (curveKind)
        {
            case 0:
                {
                    FieldElement y1 = GetYUnchecked();
                    FieldElement y2 = other.GetYUnchecked();
                    // dx and dy are formed with Add, and dx being zero is read as x1 equal to x2,
                    // since adding a value to itself gives zero here. The same reading underlies
                    // Negate returning (x, y + x).
                    FieldElement dx = x1.Add(x2);
                    FieldElement dy = y1.Add(y2);
                    if (dx.IsZero())
                    {
                        if (dy.IsZero())
                        {
                            return Twice();
                        }

                        return curve.GetInfinity();
                    }

                    // Affine slope lambda = dy / dx. Then x3 = lambda.Increment() + lambda + dx +
                    // A and y3 = lambda·(x1 + x3) + x3 + y1, with no Z coordinate.
                    FieldElement lambda = dy.Divide(dx);
                    FieldElement x3 = lambda.Increment().Add(lambda).Add(dx).Add(curve.GetCoefficientA());
                    FieldElement y3 = lambda.Multiply(x1.Add(x3)).Add(x3).Add(y1);
                    return new MathExpression(curve, x3, y3);
                }
            case 1:
                {
                    FieldElement y1 = GetYUnchecked();
                    FieldElement z1 = ZCoordsInternal()[0];
                    FieldElement y2 = other.GetYUnchecked();
                    FieldElement z2 = other.ZCoordsInternal()[0];

                    // Each point's values are scaled by the other point's Z so both sides share a
                    // denominator. Multiplications by a Z that IsOne are skipped, so two points
                    // with Z = 1 need no scaling.
                    bool z1IsOne = z1.IsOne();
                    FieldElement u1 = y2;
                    FieldElement v1 = x2;
                    if (!z1IsOne)
                    {
                        u1 = u1.Multiply(z1);
                        v1 = v1.Multiply(z1);
                    }

                    bool z2IsOne = z2.IsOne();
                    FieldElement u2 = y1;
                    FieldElement v2 = x1;
                    if (!z2IsOne)
                    {
                        u2 = u2.Multiply(z2);
                        v2 = v2.Multiply(z2);
                    }

                    FieldElement u = u1.Add(u2);
                    FieldElement v = v1.Add(v2);
                    if (v.IsZero())
                    {
                        if (u.IsZero())
                        {
                            return Twice();
                        }

                        return curve.GetInfinity();
                    }

                    FieldElement vSquared = v.Increment();
                    FieldElement vCubed = vSquared.Multiply(v);
                    // w is the product of the two Z values, reduced to whichever one is not one
                    // when the other is.
                    FieldElement w = z1IsOne ? z2 : z2IsOne ? z1 : z1.Multiply(z2);
                    FieldElement uv = u.Add(v);
                    FieldElement a = uv.MultiplyAndSubtract(u, vSquared, curve.GetCoefficientA()).Multiply(w).Add(vCubed);
                    FieldElement x3 = v.Multiply(a);
                    FieldElement vSquaredZ2 = z2IsOne ? vSquared : vSquared.Multiply(z2);
                    FieldElement y3 = u.MultiplyAndSubtract(x1, v, y1).MultiplyAndSubtract(vSquaredZ2, uv, a);
                    // The new Z is vCubed times w, so the result stays projective and is not
                    // normalized.
                    FieldElement z3 = vCubed.Multiply(w);
                    return new MathExpression(curve, x3, y3, new FieldElement[] { z3 });
                }
            case 6:
                {
                    // If this point has zero x, the other operand becomes the receiver; if both
                    // have zero x, the sum is infinity. After the swap, the code below always runs
                    // with a nonzero x1.
                    if (x1.IsZero())
                    {
                        if (x2.IsZero())
                        {
                            return curve.GetInfinity();
                        }

                        return other.AddPoint(this);
                    }

                    FieldElement l1 = GetYUnchecked();
                    FieldElement z1 = ZCoordsInternal()[0];
                    FieldElement l2 = other.GetYUnchecked();
                    FieldElement z2 = other.ZCoordsInternal()[0];

                    // Same cross-scaling as kind 1: the u and s values of one point are multiplied
                    // by the other point's Z, skipping any Z that is one.
                    bool z1IsOne = z1.IsOne();
                    FieldElement u2 = x2;
                    FieldElement s2 = l2;
                    if (!z1IsOne)
                    {
                        u2 = u2.Multiply(z1);
                        s2 = s2.Multiply(z1);
                    }

                    bool z2IsOne = z2.IsOne();
                    FieldElement u1 = x1;
                    FieldElement s1 = l1;
                    if (!z2IsOne)
                    {
                        u1 = u1.Multiply(z2);
                        s1 = s1.Multiply(z2);
                    }

                    FieldElement a = s1.Add(s2);
                    FieldElement b = u1.Add(u2);
                    if (b.IsZero())
                    {
                        if (a.IsZero())
                        {
                            return Twice();
                        }

                        return curve.GetInfinity();
                    }

                    FieldElement x3, l3, z3;
                    // When the second point has zero x, this point is normalized first. The sum
                    // then uses its affine x and its true y from GetY, and the result's Z is built
                    // from BigNumber.axid through the curve.
                    if (x2.IsZero())
                    {
                        Expression3 normalized = Normalize();
                        x1 = normalized.GetXUnchecked();
                        FieldElement y1 = normalized.GetY();
                        FieldElement lambda = y1.Add(l2).Divide(x1);
                        x3 = lambda.Increment().Add(lambda).Add(x1).Add(curve.GetCoefficientA());
                        // A zero x3 yields a point whose second coordinate is coefficient B's
                        // Halve(), with no Z array; the general branch below does the same.
                        if (x3.IsZero())
                        {
                            return new MathExpression(curve, x3, curve.GetCoefficientB().Halve());
                        }

                        l3 = lambda.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);
                        z3 = curve.ToFieldElement(BigNumber.axid);
                    }
                    else
                    {
                        // From here b holds b.Increment(). x3 is (a·u1)·(a·u2), and the Z is a·b
                        // scaled by each Z that is not one.
                        b = b.Increment();
                        FieldElement au1 = a.Multiply(u1);
                        FieldElement au2 = a.Multiply(u2);
                        x3 = au1.Multiply(au2);
                        if (x3.IsZero())
                        {
                            return new MathExpression(curve, x3, curve.GetCoefficientB().Halve());
                        }

                        FieldElement abz2 = a.Multiply(b);
                        if (!z2IsOne)
                        {
                            abz2 = abz2.Multiply(z2);
                        }

                        l3 = au2.Add(b).SubtractScaled(abz2, l1.Add(z1));
                        z3 = abz2;
                        if (!z1IsOne)
                        {
                            z3 = z3.Multiply(z1);
                        }
                    }

                    return new MathExpression(curve, x3, l3, new FieldElement[] { z3 });
                }
            default:
                // Only kinds 0, 1 and 6 are handled; any other kind, including 5, throws
                // InvalidOperationException.
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077773767));
        }
    }

    /// <summary>
    /// Doubles the point. Infinity is returned unchanged, and a point with zero x doubles to
    /// infinity for every coordinate kind, since that check runs before the kind switch.
    /// </summary>
    public override Expression3 Twice()
    {
        if (IsInfinity())
        {
            return this;
        }

        ExpressionContext curve = GetCurve();
        FieldElement x1 = GetXUnchecked();

        if (x1.IsZero())
        {
            return curve.GetInfinity();
        }

        int curveKind = curve.GetCurveKind();
        switch (curveKind)
        {
            case 0:
                {
                    // Affine doubling: lambda = y/x + x and x3 = lambda.Increment() + lambda + A.
                    // y3 comes from SubtractScaled of x1 by x3 and the negated lambda.
                    FieldElement lambda = GetYUnchecked().Divide(x1).Add(x1);
                    FieldElement x3 = lambda.Increment().Add(lambda).Add(curve.GetCoefficientA());
                    FieldElement y3 = x1.SubtractScaled(x3, lambda.Negate());
                    return new MathExpression(curve, x3, y3);
                }
            case 1:
                {
                    FieldElement y1 = GetYUnchecked();
                    FieldElement z1 = ZCoordsInternal()[0];

                    bool z1IsOne = z1.IsOne();
                    // x1z1 and y1z1 fall back to the unscaled values when Z is one, which saves
                    // two multiplications. The new Z is x1z1 times its Increment().
                    FieldElement x1z1 = z1IsOne ? x1 : x1.Multiply(z1);
                    FieldElement y1z1 = z1IsOne ? y1 : y1.Multiply(z1);

                    FieldElement x1Squared = x1.Increment();
                    FieldElement s = x1Squared.Add(y1z1);
                    FieldElement vSquared = x1z1.Increment();
                    FieldElement sv = s.Add(x1z1);
                    FieldElement h = sv.MultiplyAndSubtract(s, vSquared, curve.GetCoefficientA());
                    FieldElement x3 = x1z1.Multiply(h);
                    FieldElement y3 = x1Squared.Increment().MultiplyAndSubtract(x1z1, h, sv);
                    FieldElement z3 = x1z1.Multiply(vSquared);
                    return new MathExpression(curve, x3, y3, new FieldElement[] { z3 });
                }
            case 6:
                {
                    FieldElement l1 = GetYUnchecked();
                    FieldElement z1 = ZCoordsInternal()[0];

                    bool z1IsOne = z1.IsOne();
                    FieldElement l1z1 = z1IsOne ? l1 : l1.Multiply(z1);
                    // Terms involving Z are shortcut when Z is one, so a normalized input needs
                    // the fewest multiplications. t combines l1.Increment(), l1·z1 and A scaled by
                    // z1Squared.
                    FieldElement z1Squared = z1IsOne ? z1 : z1.Increment();
                    FieldElement a = curve.GetCoefficientA();
                    FieldElement aZ1Squared = z1IsOne ? a : a.Multiply(z1Squared);
                    FieldElement t = l1.Increment().Add(l1z1).Add(aZ1Squared);
                    // A zero t gives the point with x zero and second coordinate B.Halve(),
                    // instead of the general result.
                    if (t.IsZero())
                    {
                        return new MathExpression(curve, t, curve.GetCoefficientB().Halve());
                    }

                    FieldElement x3 = t.Increment();
                    FieldElement z3 = z1IsOne ? t : t.Multiply(z1Squared);
                    FieldElement b = curve.GetCoefficientB();
                    FieldElement l3;
                    // One of two formulas gives l3, chosen by whether coefficient B's GetSign() is
                    // below half of GetFieldSize(). The first formula also adds a z3 term that
                    // depends on whether A is zero, one or another value.
                    if (b.GetSign() < curve.GetFieldSize() >> 1)
                    {
                        FieldElement t1 = l1.Add(x1).Increment();
                        FieldElement t2;
                        if (b.IsOne())
                        {
                            t2 = aZ1Squared.Add(z1Squared).Increment();
                        }
                        else
                        {
                            t2 = aZ1Squared.SubtractScaled(b, z1Squared.Increment());
                        }

                        l3 = t1.Add(t).Add(z1Squared).Multiply(t1).Add(t2).Add(x3);
                        if (a.IsZero())
                        {
                            l3 = l3.Add(z3);
                        }
                        else if (!a.IsOne())
                        {
                            l3 = l3.Add(a.Negate().Multiply(z3));
                        }
                    }
                    else
                    {
                        // The second formula uses only x1 (scaled by Z unless Z is one), t, l1z1,
                        // x3 and z3, and never reads B.
                        l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SubtractScaled(t, l1z1).Add(x3).Add(z3);
                    }

                    return new MathExpression(curve, x3, l3, new FieldElement[] { z3 });
                }
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077773767));
        }
    }

    /// <summary>
    /// Computes twice this point plus the other. Infinity on either side short-cuts the work, and
    /// so does a zero x on this side, which doubles to infinity and leaves just other. Only kind 6
    /// has a fused formula. Other kinds, and kind 6 when the other point has zero x or a Z that is
    /// not one, fall back to Twice().AddPoint(other).
    /// </summary>
    public override Expression3 DoubleThenAdd(Expression3 other)
    {
        if (IsInfinity())
        {
            return other;
        }

        if (other.IsInfinity())
        {
            return Twice();
        }

        ExpressionContext curve = GetCurve();
        FieldElement x1 = GetXUnchecked();
        if (x1.IsZero())
        {
            return other;
        }

        if (curve.GetCurveKind() == 6)
        {
            FieldElement x2 = other.GetXUnchecked();
            FieldElement z2 = other.ZCoordsInternal()[0];

            if (x2.IsZero() || !z2.IsOne())
            {
                return Twice().AddPoint(other);
            }

            FieldElement l1 = GetYUnchecked();
            FieldElement z1 = ZCoordsInternal()[0];
            FieldElement l2 = other.GetYUnchecked();

            FieldElement x1Squared = x1.Increment();
            FieldElement l1Squared = l1.Increment();
            FieldElement z1Squared = z1.Increment();
            FieldElement l1z1 = l1.Multiply(z1);

            FieldElement t = curve.GetCoefficientA().Multiply(z1Squared).Add(l1Squared).Add(l1z1);
            FieldElement l2Plus1 = l2.Negate();
            FieldElement a = curve.GetCoefficientA().Add(l2Plus1).Multiply(z1Squared).Add(l1Squared).MultiplyAndSubtract(t, x1Squared, z1Squared);
            FieldElement x2z1Squared = x2.Multiply(z1Squared);
            FieldElement b = x2z1Squared.Add(t).Increment();
            // A zero b means the doubled point and other share an x. If a is also zero the two are
            // equal and other.Twice() is returned; otherwise they cancel and the result is
            // infinity.
            if (b.IsZero())
            {
                if (a.IsZero())
                {
                    return other.Twice();
                }

                return curve.GetInfinity();
            }

            // A zero a yields the point with x zero and second coordinate B.Halve().
            if (a.IsZero())
            {
                return new MathExpression(curve, a, curve.GetCoefficientB().Halve());
            }

            FieldElement x3 = a.Increment().Multiply(x2z1Squared);
            FieldElement z3 = a.Multiply(b).Multiply(z1Squared);
            FieldElement l3 = a.Add(b).Increment().MultiplyAndSubtract(t, l2Plus1, z3);
            return new MathExpression(curve, x3, l3, new FieldElement[] { z3 });
        }

        return Twice().AddPoint(other);
    }

    /// <summary>
    /// Returns the additive inverse. Infinity and points with zero x are their own inverse and come
    /// back as this.
    /// </summary>
    public override Expression3 Negate()
    {
        if (IsInfinity())
        {
            return this;
        }

        FieldElement x = GetXUnchecked();

        if (x.IsZero())
        {
            return this;
        }

        ExpressionContext curve = GetCurve();
        int curveKind = curve.GetCurveKind();
        switch (curveKind)
        {
            case 0:
                {
                    FieldElement y = GetYUnchecked();
                    // For the affine kind, the inverse keeps x and replaces y with y + x.
                    return new MathExpression(curve, x, y.Add(x));
                }
            case 1:
                {
                    FieldElement y = GetYUnchecked();
                    FieldElement z = ZCoordsInternal()[0];
                    // Kind 1 keeps x and the same Z value and adds x to y.
                    return new MathExpression(curve, x, y.Add(x), new FieldElement[] { z });
                }
            case 5:
                {
                    FieldElement l = GetYUnchecked();
                    // Kind 5 keeps x and negates the stored l. Kind 6 instead adds Z to l and
                    // keeps Z.
                    return new MathExpression(curve, x, l.Negate());
                }
            case 6:
                {
                    FieldElement l = GetYUnchecked();
                    FieldElement z = ZCoordsInternal()[0];
                    return new MathExpression(curve, x, l.Add(z), new FieldElement[] { z });
                }
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077773767));
        }
    }
}

/// <summary>
/// Builds an int fingerprint by folding each value with Combine in a fixed order, so reordering any
/// of the calls changes every result.
/// </summary>
internal static class BibliographyHasher
{
    internal static int HashBibliography(ZenbeMex.Bibliography.Bibliography bibliography)
    {
        int num = 0;
        // The style is folded first, then each source in the order Sources yields them. The same
        // sources in another order hash differently.
        num = Combine(num, bibliography.BibliographyStyle);
        foreach (ZenbeMex.Bibliography.Source source in bibliography.Sources)
        {
            num = Combine(num, HashSource(source));
        }
        return num;
    }

    internal static int HashSource(ZenbeMex.Bibliography.Source source)
    {
        int num = 0;
        // Every field, including the numeric Lcid and the SourceType cast to int, is folded in
        // this fixed order, and contributors come last.
        num = Combine(num, source.Lcid);
        num = Combine(num, (int)source.SourceType);
        num = Combine(num, source.AbbreviatedCaseNumber);
        num = Combine(num, source.AlbumTitle);
        num = Combine(num, source.BookTitle);
        num = Combine(num, source.Broadcaster);
        num = Combine(num, source.BroadcastTitle);
        num = Combine(num, source.CaseNumber);
        num = Combine(num, source.ChapterNumber);
        num = Combine(num, source.City);
        num = Combine(num, source.Comments);
        num = Combine(num, source.ConferenceName);
        num = Combine(num, source.CountryOrRegion);
        num = Combine(num, source.Court);
        num = Combine(num, source.Day);
        num = Combine(num, source.DayAccessed);
        num = Combine(num, source.Department);
        num = Combine(num, source.Distributor);
        num = Combine(num, source.Edition);
        num = Combine(num, source.Guid);
        num = Combine(num, source.Institution);
        num = Combine(num, source.InternetSiteTitle);
        num = Combine(num, source.Issue);
        num = Combine(num, source.JournalName);
        num = Combine(num, source.Medium);
        num = Combine(num, source.Month);
        num = Combine(num, source.MonthAccessed);
        num = Combine(num, source.NumberVolumes);
        num = Combine(num, source.Pages);
        num = Combine(num, source.PatentNumber);
        num = Combine(num, source.PeriodicalTitle);
        num = Combine(num, source.ProductionCompany);
        num = Combine(num, source.PublicationTitle);
        num = Combine(num, source.Publisher);
        num = Combine(num, source.RecordingNumber);
        num = Combine(num, source.RefOrder);
        num = Combine(num, source.Reporter);
        num = Combine(num, source.ShortTitle);
        num = Combine(num, source.StandardNumber);
        num = Combine(num, source.StateOrProvince);
        num = Combine(num, source.Station);
        num = Combine(num, source.Tag);
        num = Combine(num, source.Theater);
        num = Combine(num, source.ThesisType);
        num = Combine(num, source.Title);
        num = Combine(num, source.Type);
        num = Combine(num, source.Url);
        num = Combine(num, source.Version);
        num = Combine(num, source.Volume);
        num = Combine(num, source.Year);
        num = Combine(num, source.YearAccessed);
        num = Combine(num, source.Doi);
        foreach (ZenbeMex.Bibliography.Contributor contributor in (System.Collections.Generic.IEnumerable<ZenbeMex.Bibliography.Contributor>)source.Contributors)
        {
            num = Combine(num, HashContributor(contributor));
        }
        return num;
    }

    private static int HashContributor(ZenbeMex.Bibliography.Contributor contributor)
    {
        ZenbeMex.Bibliography.Corporate corporate = contributor as ZenbeMex.Bibliography.Corporate;
        if (corporate != null)
        {
            return HashCorporate(corporate);
        }
        ZenbeMex.Bibliography.PersonCollection personCollection = contributor as ZenbeMex.Bibliography.PersonCollection;
        if (personCollection != null)
        {
            return HashPersons(personCollection);
        }
        // A contributor that is neither Corporate nor PersonCollection gives 0. That 0 still moves
        // the running hash, because Combine multiplies it by 397.
        return 0;
    }

    private static int HashCorporate(ZenbeMex.Bibliography.Corporate corporate)
    {
        return Combine(0, corporate.Name);
    }

    private static int HashPersons(ZenbeMex.Bibliography.PersonCollection persons)
    {
        int num = 0;
        foreach (ZenbeMex.Bibliography.Person person in (System.Collections.Generic.IEnumerable<ZenbeMex.Bibliography.Person>)persons)
        {
            num = Combine(num, HashPerson(person));
        }
        return num;
    }

    private static int HashPerson(ZenbeMex.Bibliography.Person person)
    {
        // Folds the last, first and middle names in that order, starting from 0.
        return Combine(Combine(Combine(0, person.Last), person.First), person.Middle);
    }

    private static int Combine(int hash, string value)
    {
        // A null string folds in as 0, the same as a string whose GetHashCode is 0.
        return Combine(hash, (value != null) ? value.GetHashCode() : 0);
    }

    private static int Combine(int hash, int value)
    {
        // Multiplication binds tighter than ^, so this is (hash·397) XOR value, and it wraps on
        // overflow in the default unchecked context. For example, Combine(0, 5) = 5 and Combine(5,
        // 7) = 1985 ^ 7 = 1990.
        return hash * 397 ^ value;
    }
}

/// <summary>
/// Gives each key a name that no other key has been given, and remembers the choice so later
/// requests for the same key return the same name.
/// </summary>
internal sealed class IResourceResolver
{
    /// <summary>
    /// Maps each key to its assigned name. usedNames holds every name handed out, so uniqueness is
    /// checked across all keys.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, string> mappings = new System.Collections.Generic.Dictionary<string, string>();

    private readonly UniqueSet<string> usedNames = new UniqueSet<string>();
    public IResourceResolver()
    {
    }

    internal string GetUniqueName(string key, string baseName)
    {
        string text;
        // An existing key returns its stored name and ignores the baseName of this call.
        if (mappings.TryGetValue(key, out text))
        {
            return text;
        }
        // A baseName that StringHelper.IsValid rejects is replaced by a fixed name from the string
        // table.
        if (!StringHelper.IsValid(baseName))
        {
            baseName = StringTable2.Lookup(-2076428668);
        }
        string text2 = baseName;
        int num = 1;
        // The bare base name is tried first. While usedNames.ehts reports the candidate, the base
        // gets the suffix NumberFormatter3.dxgn of 1, then 2, and so on; each suffix goes on the
        // base, not on the previous candidate.
        while (usedNames.ehts(text2))
        {
            text2 = baseName + NumberFormatter3.dxgn(num);
            num++;
        }
        // Both the key mapping and the used name must be recorded for later calls to see this
        // assignment.
        mappings.Add(key, text2);
        usedNames.Add(text2);
        return text2;
    }

    internal string RenameKey(string oldKey, string newKey)
    {
        // A missing oldKey throws from the dictionary indexer before anything changes. The name
        // stays in usedNames, so renaming never frees or changes it. If newKey already has a
        // mapping, Add throws after oldKey has already been removed.
        string result = mappings[oldKey];
        mappings.Remove(oldKey);
        mappings.Add(newKey, result);
        return result;
    }

    internal bool HasMapping(string key, string name)
    {
        string a;
        if (!mappings.TryGetValue(key, out a))
        {
            return false;
        }
        // A missing key gives false. Otherwise the stored name is compared with string ==, which
        // compares ordinal values.
        return a == name;
    }
}

internal sealed partial class CompositeSegment : NodeBase2
{
    private readonly ResourceKey2 primary;

    private readonly NodeBase2 secondary;

    private readonly Asn1Collection trailing;
    /// <summary>
    /// The two-argument constructors pass a null trailing collection, so Build emits only two
    /// elements.
    /// </summary>
    public CompositeSegment(ResourceKey2 key, AsnObject element) : this(key, element, (Asn1Collection)null)
    {
    }

    public CompositeSegment(ResourceKey2 key, AsnObject element, Asn1Collection collection)
    {
        // Key and element are required and throw ArgumentNullException when null; the trailing
        // collection may be null.
        primary = key ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947427));
        // The AsnObject passed in is stored in the NodeBase2 field, so Build and GetSecondary
        // treat it as a node.
        secondary = element ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947446));
        trailing = collection;
    }

    public CompositeSegment(ResourceKey2 key, NodeBase2 element) : this(key, element, (Asn1Collection)null)
    {
    }

    public CompositeSegment(ResourceKey2 key, NodeBase2 element, Asn1Collection collection)
    {
        primary = key ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947449));
        secondary = element ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947396));
        trailing = collection;
    }

    /// <summary>
    /// Returns null for null and the same instance for a CompositeSegment. Any other object becomes
    /// a new segment built from ArgumentList.FromObject(obj).
    /// </summary>
    public static CompositeSegment FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        if (obj is CompositeSegment)
        {
            return (CompositeSegment)obj;
        }

        return new CompositeSegment(ArgumentList.FromObject(obj));
    }

    /// <summary>
    /// FromSource and FromSourceLoose differ only in reading through ArgumentList.FromStream or
    /// ArgumentList.ReadFromStream, and both pass isExplicit through unchanged.
    /// </summary>
    public static CompositeSegment FromSource(SourceStream source, bool isExplicit)
    {
        return new CompositeSegment(ArgumentList.FromStream(source, isExplicit));
    }

    public static CompositeSegment FromSourceLoose(SourceStream source, bool isExplicit)
    {
        return new CompositeSegment(ArgumentList.ReadFromStream(source, isExplicit));
    }

    public ResourceKey2 GetPrimary()
    {
        return primary;
    }

    /// <summary>
    /// Calls Build on the secondary element each time, rather than returning a stored result.
    /// </summary>
    public AsnObject GetSecondaryBuilt()
    {
        return secondary.Build();
    }

    public NodeBase2 GetSecondary()
    {
        return secondary;
    }

    public Asn1Collection GetTrailing()
    {
        return trailing;
    }

    public override AsnObject Build()
    {
        // The secondary element is wrapped in a CurveFactory created with true and 0. The
        // collection holds primary, that wrapper and then trailing when present, in that order.
        CurveFactory factory = new CurveFactory(true, 0, secondary);
        if (trailing != null)
        {
            return new ValueCollection2(new NodeBase2[] { primary, factory, trailing });
        }

        return new ValueCollection2(primary, factory);
    }
}

internal sealed class LabelLayout : ShapeBase3
{
    /// <summary>
    /// The base receives the context plus the value that dtfc() returns from the context's range
    /// set.
    /// </summary>
    internal LabelLayout(ElementContext context) : base(context, context.GetRangeSet().dtfc())
    {
    }
}

/// <summary>
/// Applies only to parameters, with Inherited set to false. The flag is fixed in the constructor
/// and read through IsEnabled.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParamFlagAttribute : System.Attribute
{
    /// <summary>
    /// Hidden from debugger variable windows; read it through IsEnabled.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool enabled;
    public ParamFlagAttribute(bool enabled)
    {
        this.enabled = enabled;
    }
    public bool IsEnabled()
    {
        return enabled;
    }
}
