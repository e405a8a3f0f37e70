/*
 * Gathers unrelated internal helpers that share no state with one another. A splitting pass
 * refines item collections level by level. A walker scans block nodes and stops at boundaries. A
 * point type combines and doubles coordinates in multi-word form, reusing scratch buffers, so the
 * order of its steps matters. A token cursor, selector sets, page-size defaults, a composite cache
 * key and an enumerator that pairs bitmaps with blocks complete it. Several types keep
 * process-wide static data that is built once: cached delegates, a code-point table and a default
 * property map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Math;

internal sealed partial class RegionSplitter : IConsumer<ParseContext>
{
    public RegionSplitter()
    {
    }

    /// <summary>
    /// Replaces the context's entries with the concatenated output of SplitCollection for each
    /// entry, so one input entry can turn into zero, one or many entries, grouped in the order of
    /// the inputs.
    /// </summary>
    public void Apply(ParseContext context)
    {
        context.SetEntries(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(context.GetEntries(), new System.Func<ItemCollection3, System.Collections.Generic.IEnumerable<ItemCollection3>>(SplitCollection))));
    }

    /// <summary>
    /// Splits in passes, with level counting the passes from 0. SplitLevel breaks each pending
    /// collection, parts that pass IsFinished go straight to the result, and the rest become the
    /// pending set for the next level.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<ItemCollection3> SplitCollection(ItemCollection3 collection)
    {
        System.Collections.Generic.List<ItemCollection3> result = new System.Collections.Generic.List<ItemCollection3>();
        // The first pass works only on the input collection itself.
        System.Collections.Generic.List<ItemCollection3> pending = new System.Collections.Generic.List<ItemCollection3>() { collection };
        int level = 0;
        do
        {
            System.Collections.Generic.List<ItemCollection3> next = new System.Collections.Generic.List<ItemCollection3>();
            foreach (ItemCollection3 current in pending)
            {
                ItemCollection3[] parts = System.Linq.Enumerable.ToArray(SplitLevel(current, level));
                ItemCollection3[] finished = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(parts, DelegateCache.TileFilter ?? (DelegateCache.TileFilter = new System.Func<ItemCollection3, bool>(DelegateCache.Instance.IsFinished))));
                result.AddRange(finished);
                // This appends, so when several collections are pending, the leftovers of each one
                // carry over to the next level.
                next.AddRange(System.Linq.Enumerable.Except(parts, finished));
            }

            level++;
            pending = next;
        }
        while (ShouldContinue(pending, level));
        // Collections still pending when the loop stops are not added to the result, so only parts
        // that IsFinished accepted are returned.
        return result;
    }

    private static bool HasDuplicateKeys(ItemCollection3 collection)
    {
        // Returns false for null. Otherwise it returns true when the number of distinct sorted
        // keys differs from the item count, for example 3 distinct keys over 4 items.
        return collection != null && !(System.Linq.Enumerable.Count(collection.GetDistinctSortedKeys()) == collection.Items().Count);
    }

    private static bool ShouldContinue(System.Collections.Generic.IEnumerable<ItemCollection3> collections, int level)
    {
        // Stops once no pending collection NeedsSplit or level passes 4. Because the check runs
        // after level++, passes run for levels 0 through 4, which makes at most five passes.
        return System.Linq.Enumerable.Any(collections, DelegateCache.SplittableFilter ?? (DelegateCache.SplittableFilter = new System.Func<ItemCollection3, bool>(DelegateCache.Instance.NeedsSplit))) && !(level > 4);
    }

    /// <summary>
    /// Builds margins that shrink as the level grows. Level 0 gives left 15, top 10, right 30 and
    /// bottom 10, and level 2 gives 3.75, 2.5, 7.5 and 2.5.
    /// </summary>
    private static ShapeMargins CreateMargins(int level)
    {
        ShapeMargins margins = new ShapeMargins();
        margins.SetLeftMargin(ScaleByLevel(15.0, level));
        margins.SetTopMargin(ScaleByLevel(10.0, level));
        margins.SetRightMargin(ScaleByLevel(30.0, level));
        margins.SetBottomMargin(ScaleByLevel(10.0, level));
        return margins;
    }

    private static double ScaleByLevel(double value, int level)
    {
        // Halves the value once per level: value / 2^level, so 30 at level 1 becomes 15.
        return value / System.Math.Pow(2.0, level);
    }

    /// <summary>
    /// True only when all four bounds are close within their margins. X is checked against the left
    /// margin, Y against the top, Width against the right and Height against the bottom. The checks
    /// stop at the first mismatch.
    /// </summary>
    private static bool AreWithinMargins(Paragraph2 first, Paragraph2 second, ShapeMargins margins)
    {
        if (FloatComparer.AreClose(first.EffectiveBounds().X, second.EffectiveBounds().X, margins.GetLeftMargin()))
        {
            if (FloatComparer.AreClose(first.EffectiveBounds().Y, second.EffectiveBounds().Y, margins.GetTopMargin()))
            {
                if (FloatComparer.AreClose(first.EffectiveBounds().Width, second.EffectiveBounds().Width, margins.GetRightMargin()))
                {
                    return FloatComparer.AreClose(first.EffectiveBounds().Height, second.EffectiveBounds().Height, margins.GetBottomMargin());
                }
            }
        }

        return false;
    }

    [System.Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// TileFilter and SplittableFilter start out null and are created on first use in
        /// SplitCollection and ShouldContinue. They wrap methods of the shared Instance, so later
        /// calls reuse the same delegate objects.
        /// </summary>
        public static System.Func<ItemCollection3, bool> TileFilter;
        public static System.Func<ILayoutItem, float> LeftSelector;
        public static System.Func<ILayoutItem, float> TopSelector;
        public static System.Func<System.Collections.Generic.IEnumerable<ILayoutItem>, bool> GroupFilter;
        public static System.Func<System.Collections.Generic.IEnumerable<ILayoutItem>, ItemCollection3> GroupFactory;
        public static System.Func<ItemCollection3, bool> SplittableFilter;
        /// <summary>
        /// Single shared target for the cached delegates; it is created once with the type.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();

        public DelegateCache()
        {
        }
    }

    private sealed class ScanState
    {
        /// <summary>
        /// Margins set for a scan; CreateMargins produces values of this shape.
        /// </summary>
        public ShapeMargins Margins;

        public ScanState()
        {
        }
    }
}

/// <summary>
/// Writer whose math hooks do nothing. It passes SaveFormat.Unknown to the base converter.
/// </summary>
internal sealed class MathDocumentWriter : MathShapeConverter
{
    internal MathDocumentWriter(Document document) : base(document, SaveFormat.Unknown)
    {
    }

    /// <summary>
    /// Leaves both the math object and the shape untouched.
    /// </summary>
    protected override void RestoreOfficeMath(OfficeMath officeMath, ZenbeMex.Drawing.Shape shape)
    {
    }

    /// <summary>
    /// Always reports that no conversion happened, so callers that branch on this result take their
    /// not-converted path.
    /// </summary>
    protected override bool TryConvertMath(OfficeMath officeMath, DocumentSaveVisitor visitor)
    {
        return false;
    }
}

internal sealed class NodeWalker : BinaryAccumulatorBase
{
    internal NodeWalker(Context context, int mode) : base(context, mode)
    {
    }

    /// <summary>
    /// Scans forward from the walker's next node. A Boundary node ends the search with null. Group
    /// starts whose min value is at least the walker's own are skipped as a whole. The first other
    /// node that Accepts this walker is returned.
    /// </summary>
    internal override Block3 FindNextNode()
    {
        Block3 node = (Block3)GetNext();
        while (node != null)
        {
            // While the walker reports it is at the end, nodes are passed over without checking
            // their kind or acceptance.
            if (IsAtEnd())
            {
                node = (Block3)node.GetNext();
            }
            else
            {
                if (node.NodeKind() == NodeType2.Boundary)
                {
                    return null;
                }

                // When this holds, the whole group is skipped, but a Boundary found inside it
                // still ends the search with null.
                if (node.IsGroupStart() && node.HasGroupEnd() && (int)MinValue() <= (int)node.MinValue())
                {
                    // The loop leaves node on the group end without testing it, and the GetNext
                    // below then moves past it. The group end is therefore never offered to
                    // Accepts.
                    for (Block3 end = node.GroupEnd; node != end; node = (Block3)node.GetNext())
                    {
                        if (node.NodeKind() == NodeType2.Boundary)
                        {
                            return null;
                        }
                    }
                }
                else if (node.Accepts(this))
                {
                    return node;
                }

                node = (Block3)node.GetNext();
            }
        }

        return null;
    }

    /// <summary>
    /// This walker never accepts any node passed to it.
    /// </summary>
    internal override bool Accepts(Block3 node)
    {
        return false;
    }

    /// <summary>
    /// Reports Boundary as its own kind.
    /// </summary>
    internal override NodeType2 NodeKind()
    {
        return NodeType2.Boundary;
    }

    /// <summary>
    /// More siblings remain exactly while the walker is not at its end.
    /// </summary>
    protected override bool HasMoreSiblings()
    {
        return !IsAtEnd();
    }
}

internal static class CombiningMarks
{
    /// <summary>
    /// Membership set filled once by the static constructor; only the keys matter, since every
    /// entry is added with the value 0.
    /// </summary>
    private static readonly ChangeList marks;
    static CombiningMarks()
    {
        marks = new ChangeList();
        marks.Add(768, 0);
        marks.Add(769, 0);
        marks.Add(771, 0);
        marks.Add(775, 0);
        marks.Add(777, 0);
        marks.Add(790, 0);
        marks.Add(791, 0);
        marks.Add(792, 0);
        marks.Add(793, 0);
        marks.Add(796, 0);
        marks.Add(797, 0);
        marks.Add(798, 0);
        marks.Add(799, 0);
        marks.Add(800, 0);
        marks.Add(803, 0);
        marks.Add(804, 0);
        marks.Add(805, 0);
        marks.Add(806, 0);
        marks.Add(809, 0);
        marks.Add(810, 0);
        marks.Add(811, 0);
        marks.Add(812, 0);
        marks.Add(813, 0);
        marks.Add(814, 0);
        marks.Add(815, 0);
        marks.Add(816, 0);
        marks.Add(817, 0);
        marks.Add(818, 0);
        marks.Add(819, 0);
        marks.Add(825, 0);
        marks.Add(826, 0);
        marks.Add(827, 0);
        marks.Add(828, 0);
        marks.Add(837, 0);
        marks.Add(839, 0);
        marks.Add(840, 0);
        marks.Add(841, 0);
        marks.Add(845, 0);
        marks.Add(846, 0);
        marks.Add(851, 0);
        marks.Add(852, 0);
        marks.Add(853, 0);
        marks.Add(854, 0);
        marks.Add(857, 0);
        marks.Add(858, 0);
        marks.Add(1425, 0);
        marks.Add(1426, 0);
        marks.Add(1427, 0);
        marks.Add(1428, 0);
        marks.Add(1429, 0);
        marks.Add(1430, 0);
        marks.Add(1431, 0);
        marks.Add(1432, 0);
        marks.Add(1433, 0);
        marks.Add(1434, 0);
        marks.Add(1435, 0);
        marks.Add(1436, 0);
        marks.Add(1437, 0);
        marks.Add(1438, 0);
        marks.Add(1439, 0);
        marks.Add(1440, 0);
        marks.Add(1441, 0);
        marks.Add(1442, 0);
        marks.Add(1443, 0);
        marks.Add(1444, 0);
        marks.Add(1445, 0);
        marks.Add(1446, 0);
        marks.Add(1447, 0);
        marks.Add(1448, 0);
        marks.Add(1449, 0);
        marks.Add(1450, 0);
        marks.Add(1451, 0);
        marks.Add(1452, 0);
        marks.Add(1453, 0);
        marks.Add(1454, 0);
        marks.Add(1455, 0);
        marks.Add(1456, 0);
        marks.Add(1457, 0);
        marks.Add(1458, 0);
        marks.Add(1459, 0);
        marks.Add(1460, 0);
        marks.Add(1461, 0);
        marks.Add(1462, 0);
        marks.Add(1463, 0);
        marks.Add(1464, 0);
        marks.Add(1465, 0);
        marks.Add(1467, 0);
        marks.Add(1468, 0);
        marks.Add(1469, 0);
        marks.Add(1471, 0);
        marks.Add(1476, 0);
        marks.Add(1477, 0);
        marks.Add(1479, 0);
        marks.Add(1552, 0);
        marks.Add(1553, 0);
        marks.Add(1554, 0);
        marks.Add(1555, 0);
        marks.Add(1556, 0);
        marks.Add(1557, 0);
        marks.Add(1558, 0);
        marks.Add(1559, 0);
        marks.Add(1560, 0);
        marks.Add(1561, 0);
        marks.Add(1562, 0);
        marks.Add(1611, 0);
        marks.Add(1612, 0);
        marks.Add(1613, 0);
        marks.Add(1614, 0);
        marks.Add(1615, 0);
        marks.Add(1616, 0);
        marks.Add(1617, 0);
        marks.Add(1618, 0);
        marks.Add(1619, 0);
        marks.Add(1620, 0);
        marks.Add(1621, 0);
        marks.Add(1622, 0);
        marks.Add(1623, 0);
        marks.Add(1624, 0);
        marks.Add(1625, 0);
        marks.Add(1626, 0);
        marks.Add(1627, 0);
        marks.Add(1628, 0);
        marks.Add(1629, 0);
        marks.Add(1630, 0);
        marks.Add(1631, 0);
        marks.Add(1648, 0);
        marks.Add(1750, 0);
        marks.Add(1751, 0);
        marks.Add(1752, 0);
        marks.Add(1753, 0);
        marks.Add(1754, 0);
        marks.Add(1755, 0);
        marks.Add(1756, 0);
        marks.Add(1759, 0);
        marks.Add(1760, 0);
        marks.Add(1761, 0);
        marks.Add(1762, 0);
        marks.Add(1763, 0);
        marks.Add(1764, 0);
        marks.Add(1765, 0);
        marks.Add(1766, 0);
        marks.Add(1767, 0);
        marks.Add(1768, 0);
        marks.Add(1770, 0);
        marks.Add(1771, 0);
        marks.Add(1772, 0);
        marks.Add(1773, 0);
        marks.Add(2260, 0);
        marks.Add(2261, 0);
        marks.Add(2262, 0);
        marks.Add(2263, 0);
        marks.Add(2264, 0);
        marks.Add(2265, 0);
        marks.Add(2266, 0);
        marks.Add(2267, 0);
        marks.Add(2268, 0);
        marks.Add(2269, 0);
        marks.Add(2270, 0);
        marks.Add(2271, 0);
        marks.Add(2272, 0);
        marks.Add(2273, 0);
        marks.Add(2275, 0);
        marks.Add(2303, 0);
        marks.Add(7618, 0);
        marks.Add(7626, 0);
        marks.Add(7679, 0);
        marks.Add(64286, 0);
        marks.Add(64606, 0);
        marks.Add(64607, 0);
        marks.Add(64608, 0);
        marks.Add(64609, 0);
        marks.Add(64610, 0);
        marks.Add(64611, 0);
    }

    /// <summary>
    /// True only for values added in the static constructor; any other value returns false.
    /// </summary>
    public static bool IsCombining(int codePoint)
    {
        return marks.Contains(codePoint);
    }
}

/// <summary>
/// Point whose coordinates carry one extra z value beside x and y. Each operation works on raw limb
/// arrays and reuses scratch buffers, so every step must finish reading a buffer before it is
/// overwritten.
/// </summary>
internal sealed class FieldPoint : BoundedTransform
{
    internal FieldPoint(ExpressionContext context, FieldElement x, FieldElement y) : base(context, x, y)
    {
    }

    internal FieldPoint(ExpressionContext context, FieldElement x, FieldElement y, FieldElement[] zs) : base(context, x, y, zs)
    {
    }

    protected override Expression3 CreateEmpty()
    {
        // Copies the raw x and y into a point that has no context.
        return new FieldPoint(null, GetRawXCoord(), GetRawYCoord());
    }

    /// <summary>
    /// Combines two points. Either point at infinity returns the other, and the same reference
    /// returns Square. Otherwise each side's x is scaled by the other's z squared and its y by the
    /// other's z cubed, and those scaled values are compared.
    /// </summary>
    public override Expression3 Multiply(Expression3 other)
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
            return Square();
        }

        uint[] s1; uint[] s2;
        uint[] g; uint[] h; FieldElement7 x3; FieldElement7 z3; FieldElement7 z1;
        FieldElement7 z2; uint[] tt1; uint[] u1;
        uint[] r;
        uint[] v;
        FieldElement7 y3;
        uint[] t3;
        uint[] u2;
        uint[] hSquared;
        ExpressionContext context = GetCurveContext();
        FieldElement7 x1 = (FieldElement7)GetXCoord();
        FieldElement7 y1 = (FieldElement7)GetYCoord();
        FieldElement7 x2 = (FieldElement7)other.GetXCoord();
        FieldElement7 y2 = (FieldElement7)other.GetYCoord();
        z1 = (FieldElement7)GetZCoords()[0];
        z2 = (FieldElement7)other.GetZCoords()[0];
        tt1 = Ops.CreateExt();
        uint[] t2 = Ops.Create(); t3 = Ops.Create();
        uint[] t4 = Ops.Create();
        // When a z is one, the scaling is skipped and the other point's limbs are used directly;
        // no buffer is allocated for it.
        bool z1IsOne = z1.IsOne();
        if (z1IsOne)
        {
            u2 = x2.limbs;
            s2 = y2.limbs;
        }
        else
        {
            // s2 borrows t3 and u2 borrows t2. Both buffers are reused later, after their values
            // have been consumed.
            s2 = t3;
            Arith.Square(z1.limbs, s2);
            u2 = t2;
            Arith.Multiply(s2, x2.limbs, u2);
            Arith.Multiply(s2, z1.limbs, s2);
            Arith.Multiply(s2, y2.limbs, s2);
        }

        bool z2IsOne = z2.IsOne();
        if (z2IsOne)
        {
            u1 = x1.limbs;
            s1 = y1.limbs;
        }
        else
        {
            s1 = t4;
            Arith.Square(z2.limbs, s1);
            u1 = tt1;
            Arith.Multiply(s1, x1.limbs, u1);
            Arith.Multiply(s1, z2.limbs, s1);
            Arith.Multiply(s1, y1.limbs, s1);
        }

        // h is the difference of the scaled x values and r is the difference of the scaled y
        // values; r takes over t2 once u2 has been read.
        h = Ops.Create();
        Arith.Subtract(u1, u2, h);
        r = t2;
        Arith.Subtract(s1, s2, r);
        // Equal scaled x values mean the points match or mirror each other. A zero r as well means
        // they are the same point, so Square is used; otherwise the result is the context's
        // infinity.
        if (Ops.IsZero(h))
        {
            if (Ops.IsZero(r))
            {
                return Square();
            }

            return context.GetInfinity();
        }

        // t3 is free again because s2 was already consumed in r, so it first holds h squared and
        // then v.
        hSquared = t3;
        Arith.Square(h, hSquared);
        g = Ops.Create();
        Arith.Multiply(hSquared, h, g);
        v = t3;
        Arith.Multiply(hSquared, u1, v);
        Arith.Negate(g, g);
        // tt1 may still hold u1, but u1 was last read in the v product just above, so overwriting
        // tt1 here is safe.
        Ops.Mul(s1, g, tt1);
        Arith.Reduce32(Ops.AddBothTo(v, v, g), g);
        // t4 held s1, which is no longer read once tt1 has its product, so the new x reuses it.
        x3 = new FieldElement7(t4);
        Arith.Square(r, x3.limbs);
        Arith.Subtract(x3.limbs, g, x3.limbs);
        y3 = new FieldElement7(g);
        Arith.Subtract(v, x3.limbs, y3.limbs);
        Arith.MultiplyAddToExt(y3.limbs, r, tt1);
        Arith.Reduce(tt1, y3.limbs);
        // The new z starts from h and is multiplied only by the z values that were not one.
        z3 = new FieldElement7(h);
        if (!z1IsOne)
        {
            Arith.Multiply(z3.limbs, z1.limbs, z3.limbs);
        }

        if (!z2IsOne)
        {
            Arith.Multiply(z3.limbs, z2.limbs, z3.limbs);
        }

        FieldElement[] zs = new FieldElement[] { z3 };
        return new FieldPoint(context, x3, y3, zs);
    }

    /// <summary>
    /// Doubles the point. Infinity returns itself and a zero y gives infinity. m is built from (x -
    /// z²)(x + z²) plus AddBothTo, s from y² times x, and t from y⁴.
    /// </summary>
    public override Expression3 Square()
    {
        if (IsInfinity())
        {
            return this;
        }

        uint[] m; uint[] s;
        FieldElement7 x3; FieldElement7 y3; uint[] t1; FieldElement7 z1; uint[] y1Squared; uint[] z1Squared; FieldElement7 z3; FieldElement7 y1; FieldElement7 x1;
        uint[] t;
        ExpressionContext context = GetCurveContext();
        y1 = (FieldElement7)GetYCoord();
        if (y1.IsZero())
        {
            return context.GetInfinity();
        }

        x1 = (FieldElement7)GetXCoord();
        z1 = (FieldElement7)GetZCoords()[0];
        t1 = Ops.Create();
        uint[] t2 = Ops.Create();
        y1Squared = Ops.Create();
        Arith.Square(y1.limbs, y1Squared);
        t = Ops.Create();
        Arith.Square(y1Squared, t);
        bool z1IsOne = z1.IsOne();
        // When z is one, z1Squared just aliases z's limbs and no squaring is done.
        z1Squared = z1.limbs;
        if (!z1IsOne)
        {
            z1Squared = t2;
            Arith.Square(z1.limbs, z1Squared);
        }

        Arith.Subtract(x1.limbs, z1Squared, t1);
        m = t2;
        Arith.Add(x1.limbs, z1Squared, m);
        Arith.Multiply(m, t1, m);
        Arith.Reduce32(Ops.AddBothTo(m, m, m), m);
        s = y1Squared;
        Arith.Multiply(y1Squared, x1.limbs, s);
        // Shifts s up by 2 bits and t by 3 bits, with Reduce32 folding the overflow word back into
        // the field. The second shift writes into t1, which the (x - z²) term has already left.
        Arith.Reduce32(ArrayFactory.ShiftUpBits(4, s, 2, 0u), s);
        Arith.Reduce32(ArrayFactory.ShiftUpBitsTo(4, t, 3, 0u, t1), t1);
        x3 = new FieldElement7(t);
        Arith.Square(m, x3.limbs);
        // s is subtracted twice to get the new x from m squared.
        Arith.Subtract(x3.limbs, s, x3.limbs);
        Arith.Subtract(x3.limbs, s, x3.limbs);
        y3 = new FieldElement7(s);
        Arith.Subtract(s, x3.limbs, y3.limbs);
        Arith.Multiply(y3.limbs, m, y3.limbs);
        Arith.Subtract(y3.limbs, t1, y3.limbs);
        z3 = new FieldElement7(m);
        // New z is twice y, times z when z is not one; it reuses the m buffer after m's last use
        // in y3.
        Arith.Twice(y1.limbs, z3.limbs);
        if (!z1IsOne)
        {
            Arith.Multiply(z3.limbs, z1.limbs, z3.limbs);
        }

        return new FieldPoint(context, x3, y3, new FieldElement[] { z3 });
    }

    /// <summary>
    /// Checks its cases in order. The same reference gives Cube, this at infinity returns the
    /// other, and the other at infinity gives Square. A zero y here returns the other. Otherwise
    /// the result is Square then Multiply by the other.
    /// </summary>
    public override Expression3 Divide(Expression3 other)
    {
        if (this == other)
        {
            return Cube();
        }

        if (IsInfinity())
        {
            return other;
        }

        if (other.IsInfinity())
        {
            return Square();
        }

        if (GetYCoord().IsZero())
        {
            return other;
        }

        return Square().Multiply(other);
    }

    /// <summary>
    /// Infinity or a zero y returns this unchanged; otherwise Square is combined once more with
    /// this.
    /// </summary>
    public override Expression3 Cube()
    {
        if (IsInfinity() || GetYCoord().IsZero())
        {
            return this;
        }

        return Square().Multiply(this);
    }

    /// <summary>
    /// Keeps x and the z values but squares y in the new point; a point at infinity is returned as
    /// is.
    /// </summary>
    public override Expression3 Normalize()
    {
        if (IsInfinity())
        {
            return this;
        }

        return new FieldPoint(GetCurveContext(), GetXCoord(), GetYCoord().Square(), GetZCoords());
    }
}

/// <summary>
/// Cursor over a fixed token list. position starts at -1, so the first Next returns the first
/// token.
/// </summary>
internal sealed class ListCursor : Cursor
{
    private readonly System.Collections.Generic.IList<Token2> tokens;
    private int position;
    internal ListCursor(System.Collections.Generic.IList<Token2> tokens)
    {
        this.tokens = tokens;
        position = -1;
    }

    /// <summary>
    /// position stops one past the last token. With two tokens, Next yields token 0, token 1, then
    /// EndOfInput at position 2, and it keeps yielding EndOfInput while position stays 2. An empty
    /// list yields EndOfInput at once.
    /// </summary>
    internal override Token2 Next()
    {
        if (position < tokens.Count)
        {
            position++;
        }

        if (position >= tokens.Count)
        {
            return Token2.EndOfInput;
        }

        return tokens[position];
    }

    /// <summary>
    /// Steps back at most to -1. After running past the end, one Previous followed by Next gives
    /// EndOfInput again, so two Previous calls are needed to read the last token again.
    /// </summary>
    internal override void Previous()
    {
        if (position >= 0)
        {
            position--;
        }
    }
}

/// <summary>
/// Wraps a collection of selectors built from an array, a sequence or a read-only collection.
/// </summary>
internal sealed class SelectorSet : NodeBase2
{
    private readonly ArgumentList selectors;
    public SelectorSet(params Selectable[] items)
    {
        NodeBase2[] nodes = items;
        selectors = ValueCollection2.FromDescriptors(nodes);
    }

    public SelectorSet(System.Collections.Generic.IEnumerable<Selectable> items)
    {
        // The sequence and collection constructors throw ArgumentNullException for null input.
        if (items == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077922740));
        }

        selectors = ValueCollection2.FromSequence(ItemList5.FromEnumerable(items));
    }

    public SelectorSet(System.Collections.Generic.IReadOnlyCollection<Selectable> items)
    {
        if (items == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077922695));
        }

        selectors = ValueCollection2.FromCollection(items);
    }

    /// <summary>
    /// Null gives null, and an existing SelectorSet is returned as the same instance. Any other
    /// value is parsed into a new set.
    /// </summary>
    public static SelectorSet FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        SelectorSet set = value as SelectorSet;
        if (set != null)
        {
            return set;
        }

        return new SelectorSet(ArgumentList.Parse(value));
    }

    public static SelectorSet FromFilter(SourceStream source, bool flag)
    {
        return new SelectorSet(ArgumentList.Parse(source, flag));
    }

    public static SelectorSet FromOrder(SourceStream source, bool flag)
    {
        return new SelectorSet(ArgumentList.ParseOrder(source, flag));
    }

    /// <summary>
    /// Wraps the stored selectors as a single value.
    /// </summary>
    public override AsnObject Snapshot()
    {
        return ValueCollection2.FromSingle((NodeBase2)selectors);
    }
}

/// <summary>
/// Caches the owner's page size; it reads as an empty size until UpdateSize runs.
/// </summary>
internal sealed class PageSizeHolder : RecordBase3
{
    private System.Drawing.SizeF size;
    public PageSizeHolder()
    {
    }

    /// <summary>
    /// Pulls the current page size from the owner and stores it, overwriting the cached value.
    /// </summary>
    protected override void UpdateSize()
    {
        SetSize(GetOwner().GetPageSize());
    }

    public System.Drawing.SizeF ReadSize()
    {
        return size;
    }

    private void SetSize(System.Drawing.SizeF value)
    {
        size = value;
    }
}

internal sealed class DefaultPageSetup2 : PropertyDefaults
{
    private static readonly DefaultPageSetup2 defaults;
    /// <summary>
    /// Builds the shared defaults once. Everything is copied from a fresh PropertyDefaults, then
    /// key 31025 is set to the pair (4000, 3000).
    /// </summary>
    static DefaultPageSetup2()
    {
        defaults = new DefaultPageSetup2();
        PropertyDefaults source = new PropertyDefaults();
        source.CopyTo(defaults, true);
        defaults[31025] = new IntPairKey2(4000, 3000);
    }

    public DefaultPageSetup2()
    {
    }

    /// <summary>
    /// Every instance returns the same static defaults map as its parent.
    /// </summary>
    protected override PropertyMap GetParentCollection()
    {
        return defaults;
    }
}

internal sealed partial class CacheKey3 : KeyBase, System.IEquatable<CacheKey3>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int itemLength;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string keyName;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string keyTag;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int keyKind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly FilterItem[] filterItems;
    /// <summary>
    /// The shorter constructors fill in kind 0, null name and tag, and ChunkTag.None as needed.
    /// </summary>
    public CacheKey3(FilterItem[] items) : this(0, (string)null, (string)null, items, ChunkTag.None)
    {
    }

    public CacheKey3(string name, string tag, FilterItem[] items) : this(0, name, tag, items, ChunkTag.None)
    {
    }

    public CacheKey3(int kind, string name, string tag, FilterItem[] items) : this(kind, name, tag, items, ChunkTag.None)
    {
    }

    public CacheKey3(FilterItem[] items, ChunkTag chunkTag) : this(0, (string)null, (string)null, items, chunkTag)
    {
    }

    public CacheKey3(string name, string tag, FilterItem[] items, ChunkTag chunkTag) : this(0, name, tag, items, chunkTag)
    {
    }

    /// <summary>
    /// items must not be null. itemLength comes from the first item's data, or 0 when that data is
    /// null. An empty array leaves it at 0 and skips the length check.
    /// </summary>
    public CacheKey3(int kind, string name, string tag, FilterItem[] items, ChunkTag chunkTag) : base(KeyKind.Ncl2, chunkTag)
    {
        CacheKey3.LengthHolder holder = new CacheKey3.LengthHolder();
        ArgumentChecks2.NotNull(items, StringTable2.Lookup(-2076671666));
        holder.length = 0;
        if (items.Length != 0)
        {
            holder.length = items[0].GetData()?.Length ?? 0;
            // The length test runs against the stored length in holder.HasDifferentLength, and its
            // result goes to ArgumentChecks2.Check.
            ArgumentChecks2.Check(System.Linq.Enumerable.Any(items, new System.Func<FilterItem, bool>(holder.HasDifferentLength)), StringTable2.Lookup(-2076671666), StringTable2.Lookup(-2077860289));
        }

        keyKind = kind;
        itemLength = holder.length;
        keyName = name;
        keyTag = tag;
        filterItems = items;
    }

    public int ReadItemLength()
    {
        return itemLength;
    }

    public string ReadName()
    {
        return keyName;
    }

    public string ReadTag()
    {
        return keyTag;
    }

    public int ReadKind()
    {
        return keyKind;
    }

    public FilterItem[] ReadItems()
    {
        // Returns the same array the constructor received.
        return filterItems;
    }

    public override bool Equals(KeyBase other)
    {
        CacheKey3 key = other as CacheKey3;
        return key != null && Equals(key);
    }

    public bool Equals(CacheKey3 other)
    {
        if (other == null)
        {
            return false;
        }

        if (this == other)
        {
            return true;
        }

        // The same reference is equal at once. Otherwise the base key must match and the length,
        // name, tag and kind must be equal, and the items must match element by element in order.
        return base.Equals(other) && ReadItemLength() == other.ReadItemLength() && string.Equals(ReadName(), other.ReadName()) && string.Equals(ReadTag(), other.ReadTag()) && ReadKind() == other.ReadKind() && System.Linq.Enumerable.SequenceEqual(ReadItems(), other.ReadItems());
    }

    public override bool Equals(object other)
    {
        CacheKey3 key = other as CacheKey3;
        return key != null && Equals(key);
    }

    public override int GetHashCode()
    {
        // Hashes the key kind together with the same fields that Equals compares.
        return HashCombiner3.Combine(GetKeyKind(), ReadItemLength(), ReadName(), ReadTag(), ReadKind(), ReadItems());
    }

    private sealed partial class LengthHolder
    {
        /// <summary>
        /// Holds the expected data length for the delegate used in the constructor's check.
        /// </summary>
        public int length;
        public LengthHolder()
        {
        }
    }
}

/// <summary>
/// Enumerates blocks from a sequence, attaching to each block any bitmaps read just before it.
/// Current is null until the first MoveNext and after Reset.
/// </summary>
internal sealed class ChunkEnumerator : System.Collections.Generic.IEnumerator<BlockBase>, System.IDisposable, System.Collections.IEnumerator
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Sequence sequence;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ExecutionContext context;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BlockBase current;
    public ChunkEnumerator(System.IServiceProvider services, Sequence chunks, PdfObjectParser parser)
    {
        sequence = chunks;
        context = new ExecutionContext(parser, services);
    }

    public BlockBase Current
    {
        get
        {
            return current;
        }
    }

    private void SetCurrent(BlockBase value)
    {
        current = value;
    }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    /// <summary>
    /// Points both the execution context and the sequence at the same reader.
    /// </summary>
    public void SeekTo(ByteReader3 reader)
    {
        context.SetReader(reader);
        sequence.SetReader(reader);
    }

    /// <summary>
    /// Returns false once the sequence is at its end. Otherwise it reads bitmaps until ReadBitmap
    /// returns null, reads the next block and makes it Current.
    /// </summary>
    public bool MoveNext()
    {
        bool moved = false;
        if (!sequence.IsAtEnd())
        {
            System.Collections.Generic.List<BitmapSourceBase> bitmaps = new System.Collections.Generic.List<BitmapSourceBase>();
            long start = context.GetPosition();
            BitmapSourceBase bitmap = context.ReadBitmap(true);
            while (bitmap != null)
            {
                bitmaps.Add(bitmap);
                bitmap = context.ReadBitmap(true);
            }

            SetCurrent(sequence.ReadNext());
            // Bitmaps are attached when any were read. With none, an EmptyFrame is replaced by a
            // new Placeholder.
            if (bitmaps.Count != 0)
            {
                Current.AttachBitmaps(bitmaps);
            }
            else if (Current is EmptyFrame)
            {
                SetCurrent(new Placeholder());
            }

            moved = true;
            // When the context position did not move during this call, it is advanced by one byte
            // so later calls do not read the same position again.
            if (context.GetPosition() == start)
            {
                ExecutionContext executionContext = context;
                long position = executionContext.GetPosition();
                executionContext.SetPosition(position + 1L);
            }
        }

        return moved;
    }

    /// <summary>
    /// Clears Current and rewinds both the sequence and the context to position 0.
    /// </summary>
    public void Reset()
    {
        SetCurrent(null);
        sequence.SetPosition(0L);
        context.SetPosition(0L);
    }

    /// <summary>
    /// Has nothing to release.
    /// </summary>
    public void Dispose()
    {
    }
}

/// <summary>
/// Base for types that report a length through GetLength.
/// </summary>
internal abstract class Measurable
{
    public abstract int GetLength();

    protected Measurable()
    {
    }
}
