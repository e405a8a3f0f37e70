/*
 * Finds rectangular layouts in an EntryInput. Its floating objects, resources and transformed
 * elements become horizontal and vertical edge lists, and five detectors run over those lists.
 * Overlapping, covered and out-of-bounds candidates are then pruned. ListItems improves each
 * candidate and scores it with the model set up in the constructor, unless a high tolerance
 * accepts it outright, then wraps the survivors in ComplexContainer items. DetectLayouts stores
 * the input and rebuilds the edge lists on every call, so ReplaceImproved and Score read the state
 * left by the latest call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class ShapeLayoutEngine : IItemLister
{
    /// <summary>
    /// Configured once in the constructor and reused by Score for every layout whose tolerance does
    /// not settle the result.
    /// </summary>
    private readonly gyj model;

    /// <summary>
    /// Derived in PrepareEdges from the left and right lists. The first, second, fourth and fifth
    /// detectors read these, while the third reads the unfiltered lists.
    /// </summary>
    private EdgeList filteredLeftColumn;

    private EdgeList filteredRightColumn;

    private EntryInput currentInput;

    /// <summary>
    /// Receives horizontal edges, because every AddSegment call passes this list as its horizontal
    /// target.
    /// </summary>
    private EdgeList leftColumn;

    /// <summary>
    /// Receives vertical edges from AddSegment, plus the extra edges appended by ReplaceImproved.
    /// </summary>
    private EdgeList rightColumn;

    internal ShapeLayoutEngine()
    {
        this.model = new gyj();
        this.model.bozm(15).bozo().bozm(2);
        iny activation = new iny(StringTable.cgza(1246911728));
        this.model.bozm(activation);
    }

    internal EdgeList GetLeftColumn()
    {
        return this.leftColumn;
    }

    private void SetLeftColumn(EdgeList edges)
    {
        this.leftColumn = edges;
    }

    internal EdgeList GetRightColumn()
    {
        return this.rightColumn;
    }

    private void SetRightColumn(EdgeList edges)
    {
        this.rightColumn = edges;
    }

    public IReadOnlyCollection<ComplexContainer> ListItems(EntryInput input)
    {
        ShapeList2 layouts = this.DetectAndFilter(input);
        ShapeItemHolder holder;
        List<ComplexContainer> list = new List<ComplexContainer>();
        ComplexContainer item;
        LayoutPlacer placer;
        using (List<ShapeLayout5>.Enumerator enumerator = layouts.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                holder = new ShapeItemHolder();
                holder.Layout = enumerator.Current;
                // Each container gets its own LayoutPlacer over the layout bounds. The holder
                // carries the layout into the aeyn filter that picks the edges the container
                // keeps.
                placer = new LayoutPlacer(holder.Layout.Bounds(), 5f, 5f, 3f);
                item = new ComplexContainer(holder.Layout.Bounds(), holder.Layout.Edges().Where(new Func<EntryNodeValue, bool>(holder.aeyn)), placer);
                // Containers failing IsAcceptable are dropped, so the result can be shorter than
                // the layout list.
                if (ShapeLayoutEngine.IsAcceptable(item, input))
                {
                    list.Add(item);
                }
            }
        }
        return list;
    }

    internal ShapeList2 DetectLayouts(EntryInput input, bool includeNegativeOffset)
    {
        this.currentInput = input;
        // Must run first, because it rebuilds the edge lists that every detector below is
        // constructed from.
        this.PrepareEdges();
        tiu firstDetector = new tiu(this.filteredLeftColumn, this.filteredRightColumn, this.currentInput);
        ShapeList2 layouts = firstDetector.efcg(50f, 2000f, 3f);
        // Overlaps are first removed among the first detector's results alone, and their count is
        // saved in num before other results are appended.
        layouts.RemoveOverlaps(3f, true, true);
        var num = layouts.Count;
        efm secondDetector = new efm(this.filteredLeftColumn, this.filteredRightColumn, this.currentInput);
        ShapeList2 found = secondDetector.axrv(50f, 2000f, 3f);
        layouts.AddRange(found);
        // This detector reads the unfiltered lists and runs twice, first with the flag true and
        // then false.
        hqf thirdDetector = new hqf(this.GetLeftColumn(), this.GetRightColumn(), this.currentInput);
        found = thirdDetector.bufa(true, 50f, 2000f, 3f);
        layouts.AddRange(found);
        found = thirdDetector.bufa(false, 50f, 2000f, 3f);
        layouts.AddRange(found);
        vin fourthDetector = new vin(this.filteredLeftColumn, this.filteredRightColumn, this.currentInput);
        found = fourthDetector.enpn(50f, 2000f, 3f);
        layouts.AddRange(found);
        dpg fifthDetector = new dpg(this.filteredLeftColumn, this.filteredRightColumn, this.currentInput);
        found = fifthDetector.atxc(6f, 50f, 2000f, 3f);
        layouts.AddRange(found);
        // Only on request does the fifth detector run again with -3 in place of 6; DetectAndFilter
        // passes false.
        if (includeNegativeOffset)
        {
            found = fifthDetector.atxc(-3f, 50f, 2000f, 3f);
            layouts.AddRange(found);
        }
        // A second overlap pass covers all merged results, and RemoveOverlapsAfter then receives
        // the saved count of first-detector layouts.
        layouts.RemoveOverlaps(3f, true, false);
        layouts.RemoveOverlapsAfter(num);
        // The covered and outside checks run last, on the fully merged list.
        this.RemoveCoveredLayouts(layouts);
        this.RemoveOutside(layouts, input.bebu());
        return layouts;
    }

    private static bool IsBlankColor(Color color)
    {
        return color.A == 0 || (color.R == 255 && color.G == 255 && color.B == 255);
    }

    private static bool HasFlatOverlap(EntryNodeValue edge, IEnumerable<EntryNodeValue> others)
    {
        ColorHolder holder = new ColorHolder();
        holder.Edge = edge;
        return holder.Edge.emhe() == 0f && others.Any(new Func<EntryNodeValue, bool>(holder.aeyj));
    }

    /// <summary>
    /// Two-class softmax that returns e^second / (e^first + e^second). For first = 1 and second = 2
    /// this is about 0.731, and equal inputs give exactly 0.5.
    /// </summary>
    private static double ComputeProbability(double first, double second)
    {
        first = Math.Pow(2.718281828459045, first);
        second = Math.Pow(2.718281828459045, second);
        double num = first + second;
        return second / num;
    }

    /// <summary>
    /// Turns a segment into an edge whose from value is the smaller coordinate. Points accepted by
    /// boiq give a horizontal edge at the segment's Y spanning its X range. Points accepted with
    /// swapped coordinates give a vertical edge at its X spanning its Y range. Anything else adds
    /// nothing. For example, (10,5) to (2,5), if accepted, becomes Y 5 from 2 to 10.
    /// </summary>
    private static void AddSegment(PointF start, PointF end, float width, Color color, EdgeList horizontal, EdgeList vertical, FloatingObject owner)
    {
        if (GeometryHelper.boiq(start, end))
        {
            if (end.X < start.X)
            {
                horizontal.Add(EntryNodeValue.emhb(start.Y, end.X, start.X, width, EdgeSide2.Horizontal, color, owner));
            }
            else
            {
                horizontal.Add(EntryNodeValue.emhb(end.Y, start.X, end.X, width, EdgeSide2.Horizontal, color, owner));
            }
        }
        else if (GeometryHelper.boiq(new PointF(end.Y, end.X), new PointF(start.Y, start.X)))
        {
            if (end.Y < start.Y)
            {
                vertical.Add(EntryNodeValue.emhb(start.X, end.Y, start.Y, width, EdgeSide2.Vertical, color, owner));
            }
            else
            {
                vertical.Add(EntryNodeValue.emhb(start.X, start.Y, end.Y, width, EdgeSide2.Vertical, color, owner));
            }
        }
    }

    /// <summary>
    /// Requires a non-empty bmcv() whose items all satisfy aeye. The container is accepted outright
    /// if any item satisfies aeyf, or if it is under 75% of the input's bebs() width or bebt()
    /// height. Only large containers with no aeyf item must also pass aeyl for every item. With
    /// bebs() 600, a width below 450 counts as small.
    /// </summary>
    private static bool IsAcceptable(ComplexContainer container, EntryInput input)
    {
        RectHolder holder = new RectHolder();
        holder.Input = input;
        if (container.bmcv().Any())
        {
            if (container.bmcv().All(new Func<mrv, bool>(StaticCallbacks.Instance.aeye)))
            {
                if (!container.bmcv().Any(new Func<mrv, bool>(StaticCallbacks.Instance.aeyf)))
                {
                    if (!(container.cvch().Width < holder.Input.bebs() * 0.75f) && !(container.cvch().Height < holder.Input.bebt() * 0.75f))
                    {
                        return container.bmcv().All(new Func<mrv, bool>(holder.aeyl));
                    }
                }

                return true;
            }
        }
        return false;
    }

    private ShapeList2 DetectAndFilter(EntryInput input)
    {
        ShapeList2 layouts = this.DetectLayouts(input, false);
        if (!layouts.Any())
        {
            return layouts;
        }
        // Runs before scoring, so Score sees the improved layouts and the edges appended to the
        // right list.
        this.ReplaceImproved(layouts, input);
        float[] array = layouts.Select(this.Score).ToArray();
        // Removing from the end keeps array[num] aligned with layouts[num]. Layouts scoring under
        // 0.5 are dropped, so a score of exactly 0.5 is kept.
        for (int num = layouts.Count - 1; num >= 0; num--)
        {
            if (array[num] < 0.5f)
            {
                layouts.RemoveAt(num);
            }
        }
        return layouts;
    }

    private void ReplaceImproved(ShapeList2 layouts, EntryInput input)
    {
        ldo improver = new ldo();
        for (int i = 0; i < layouts.Count; i++)
        {
            improver.cnjb(layouts[i], input);
            EntryNodeValue[] array;
            // Only when the improver reports success is the layout replaced and its extra edges
            // added to the right list; otherwise the original stays.
            if (improver.cnjb(out array))
            {
                ShapeLayout5 improved = improver.cnjb();
                layouts[i] = improved;
                this.GetRightColumn().AddRange(array);
            }
        }
    }

    private float Score(ShapeLayout5 layout)
    {
        // A tolerance of at least 0.7 scores 1 without running the model. NaN fails the comparison
        // and falls through to the model.
        if (!float.IsNaN(layout.Tolerance()) && layout.Tolerance() >= 0.7f)
        {
            return 1f;
        }
        Tensor<float> features = new rtm().duim(layout, this.GetLeftColumn(), this.GetRightColumn(), this.currentInput, 3f);
        Tensor<float> result = this.model.bozm(features, ComputeOptions.None);
        // The score is class 1's probability, computed from the two model outputs.
        return (float)ShapeLayoutEngine.ComputeProbability(result[0], result[1]);
    }

    private void PrepareEdges()
    {
        this.CollectEdges(this.currentInput);
        // Both lists are limited by 1.5 times an input dimension: the left list by bebs() and the
        // right list by bebt().
        float num = this.currentInput.bebs() * 1.5f;
        float num2 = this.currentInput.bebt() * 1.5f;
        this.SetLeftColumn(this.GetLeftColumn().befp(0f, num));
        this.SetRightColumn(this.GetRightColumn().befp(0f, num2));
        this.GetLeftColumn().befp(1.6f);
        this.GetRightColumn().befp(1.6f);
        // Inserted before the filtered lists are derived, so they come from lists that include the
        // added edge.
        this.AddTopEdge();
        this.filteredLeftColumn = this.GetLeftColumn().befp(10f, num);
        this.filteredRightColumn = this.GetRightColumn().befp(3f, num2);
    }

    private void CollectEdges(EntryInput input)
    {
        this.SetLeftColumn(new EdgeList());
        this.SetRightColumn(new EdgeList());
        SizeF size = this.GetMinimumSize(input);
        foreach (FloatingObject item in input.beca())
        {
            // An object qualifies if either dimension reaches the minimum; it does not need both.
            if (item.eezx().Width >= size.Width || item.eezx().Height >= size.Height)
            {
                ShadingEffect fill = item.eezw().ciou() as ShadingEffect;
                // The fill colour defaults to white when the fill is not a ShadingEffect, and the
                // stroke colour falls back to the fill colour. The stroke width is 0 when ciot()
                // is null.
                Color pen = ((fill != null) ? Color.FromArgb(fill.cezw().azgz(), fill.cezw().azha(), fill.cezw().azhb()) : Color.White);
                ShadingEffect stroke = item.eezw().ciot()?.eiam() as ShadingEffect;
                float strokeWidth = item.eezw().ciot()?.eiai() ?? 0f;
                Color brush = ((stroke != null) ? Color.FromArgb(stroke.cezw().azgz(), stroke.cezw().azha(), stroke.cezw().azhb()) : pen);
                // brush holds the stroke colour and pen the fill colour, matching AddShapeEdges'
                // parameter order.
                this.AddShapeEdges(item, strokeWidth, brush, fill, pen);
            }
        }
        foreach (Resource item2 in input.becb())
        {
            this.AddResourceEdge(item2);
        }
        foreach (TransformedElement item3 in input.bebz())
        {
            // Transformed elements add only to the left list, through hay.bpqo with the input's
            // bebu() rectangle.
            hay.bpqo(this.GetLeftColumn(), input.bebu(), item3.aknw());
        }
    }

    /// <summary>
    /// Larger inputs raise the minimum size: under 10000 objects it is 0.1, from 10000 to 69999 it
    /// is 1, and 70000 or more gives 2. For example, 50000 objects give 1 x 1.
    /// </summary>
    private SizeF GetMinimumSize(EntryInput input)
    {
        int count = input.beca().Count;
        if (count >= 10000)
        {
            return count >= 70000 ? new SizeF(2f, 2f) : new SizeF(1f, 1f);
        }
        return new SizeF(0.1f, 0.1f);
    }

    /// <summary>
    /// Needs at least 3 right-list and 2 left-list edges. Across the right list it takes the
    /// smallest and largest emhb() and the smallest emhc(), starting from bebs(), 0 and bebt(). If
    /// the first left edge's emhb() exceeds that smallest emhc() by more than 3, an edge built from
    /// these three values is inserted at index 0.
    /// </summary>
    private void AddTopEdge()
    {
        if (this.GetRightColumn().Count < 3 || this.GetLeftColumn().Count < 2)
        {
            return;
        }
        float num = this.currentInput.bebs();
        float num2 = 0f;
        float num3 = this.currentInput.bebt();
        foreach (EntryNodeValue item in this.GetRightColumn())
        {
            num = ((num > item.emhb()) ? item.emhb() : num);
            num2 = ((num2 < item.emhb()) ? item.emhb() : num2);
            num3 = ((num3 > item.emhc()) ? item.emhc() : num3);
        }
        if (this.GetLeftColumn()[0].emhb() > num3 + 3f)
        {
            EntryNodeValue item2 = EntryNodeValue.emhc(num, num2, num3, 0f);
            this.GetLeftColumn().Insert(0, item2);
        }
    }

    /// <summary>
    /// True when one side is below maxThickness and the other is more than ratio times it. A 200 x
    /// 2 size with 3 and 50 passes, since 2 &lt; 3 and 100 &lt; 200.
    /// </summary>
    private bool IsThinLine(SizeF size, float maxThickness, float ratio)
    {
        return (size.Height < maxThickness && size.Height * ratio < size.Width) || (size.Width < maxThickness && size.Width * ratio < size.Height);
    }

    private void AddResourceEdge(Resource resource)
    {
        // Only resources whose cstp() is within 1E-10 of zero and whose size is a thin line become
        // black edges with no owner.
        if (Math.Abs(resource.cstp()) <= 1E-10f && this.IsThinLine(resource.csto(), 3f, 50f))
        {
            this.AddThinRectangle(new RectangleF(resource.cstn(), resource.csto()), Color.Black, null);
        }
    }

    /// <summary>
    /// Fewer than two points never count as inside. The 3-unit inflation applies to a copy, since
    /// RectangleF is a struct passed by value, so the caller's bounds stay unchanged.
    /// </summary>
    private bool AllInside(List<PointF> points, RectangleF bounds)
    {
        if (points.Count < 2)
        {
            return false;
        }
        int num = 0;
        bounds.Inflate(3f, 3f);
        foreach (PointF item in points)
        {
            if (bounds.Contains(item))
            {
                num++;
            }
        }
        return num == points.Count;
    }

    /// <summary>
    /// Collapses a rectangle with a side of at most 5 into one segment along its centre line, using
    /// the shorter side as the width. A 100 x 4 rectangle at the origin becomes (0,2) to (100,2)
    /// with width 4. Equal sides take the vertical branch. When both sides exceed 5 it adds nothing
    /// and returns false.
    /// </summary>
    private bool AddThinRectangle(RectangleF rect, Color color, FloatingObject owner)
    {
        if (rect.Width <= 5f || (double)rect.Height <= 5.0)
        {
            if ((double)rect.Width > (double)rect.Height)
            {
                PointF d2 = new PointF(rect.Left, rect.Top + rect.Height / 2f);
                PointF e2 = new PointF(rect.Right, rect.Top + rect.Height / 2f);
                ShapeLayoutEngine.AddSegment(d2, e2, rect.Height, color, this.GetLeftColumn(), this.GetRightColumn(), owner);
            }
            else
            {
                PointF d3 = new PointF(rect.Left + rect.Width / 2f, rect.Top);
                PointF e3 = new PointF(rect.Left + rect.Width / 2f, rect.Bottom);
                ShapeLayoutEngine.AddSegment(d3, e3, rect.Width, color, this.GetLeftColumn(), this.GetRightColumn(), owner);
            }
            return true;
        }
        return false;
    }

    private void AddShapeEdges(FloatingObject shape, float strokeWidth, Color strokeColor, ShadingEffect fill, Color fillColor)
    {
        List<PointF> list;
        for (int i = 0; i < shape.eezw().ciov().cmcv(); i++)
        {
            PathFigure figure = shape.eezw().ciov().cmct()[i];
            list = GeometryHelper.boiq(figure);
            // A figure with fewer than two points yields no segment and is skipped.
            if (list.Count < 2)
            {
                continue;
            }
            // When a point lies more than 3 units outside the shape's bounds, a stroked shape with
            // a side over 5 passes those bounds to AddThinRectangle instead, which adds them only
            // if they are thin.
            if (!this.AllInside(list, shape.eezx()))
            {
                if (strokeWidth > 0f && (shape.eezx().Height > 5f || shape.eezx().Width > 5f))
                {
                    this.AddThinRectangle(shape.eezx(), strokeColor, shape);
                }
                continue;
            }
            // An unstroked, filled figure whose point bounds are thin is recorded once in the fill
            // colour instead of segment by segment.
            if (shape.eezw().ciot() == null && fill != null)
            {
                RectangleF rectangleF = GeometryHelper.boiq(list.ToArray(), strokeWidth);
                if (!rectangleF.IsEmpty && this.AddThinRectangle(rectangleF, fillColor, shape))
                {
                    continue;
                }
            }
            for (int j = 1; j < list.Count; j++)
            {
                ShapeLayoutEngine.AddSegment(list[j - 1], list[j], strokeWidth, strokeColor, this.GetLeftColumn(), this.GetRightColumn(), shape);
            }
            // Closed figures, as reported by eqjw(), also get the segment from the last point back
            // to the first.
            if (figure.eqjw())
            {
                ShapeLayoutEngine.AddSegment(list[0], list[list.Count - 1], strokeWidth, strokeColor, this.GetLeftColumn(), this.GetRightColumn(), shape);
            }
        }
    }

    private void RemoveCoveredLayouts(ShapeList2 layouts)
    {
        // Union also drops duplicate rectangles, so an object and a resource with equal bounds
        // count once.
        RectangleF[] array = this.currentInput.beca()
            .Where(new Func<FloatingObject, bool>(StaticCallbacks.Instance.aeye))
            .Select(new Func<FloatingObject, RectangleF>(StaticCallbacks.Instance.aeyf))
            .Union(this.currentInput.becb().Select(new Func<Resource, RectangleF>(StaticCallbacks.Instance.aeye)))
            .ToArray();
        // Iterating backward keeps removals from shifting the indices still to be checked.
        for (int num = layouts.Count - 1; num >= 0; num--)
        {
            if (this.IsCovered(layouts[num], array))
            {
                layouts.RemoveAt(num);
            }
        }
    }

    private void RemoveOutside(ShapeList2 layouts, RectangleF bounds)
    {
        for (int num = layouts.Count - 1; num >= 0; num--)
        {
            // A layout is dropped when czne of the input's bebu() rectangle and the layout bounds
            // is under 0.6.
            if (AreaMath.czne(bounds, layouts[num].Bounds()) < 0.6f)
            {
                layouts.RemoveAt(num);
            }
        }
    }

    /// <summary>
    /// A layout counts as covered only when three conditions hold. All its edges pass aeye. The
    /// combined area is empty or fails boiq's test against the layout bounds with AlphaLevel
    /// ninety. Every area passes aeyh for this layout.
    /// </summary>
    private bool IsCovered(ShapeLayout5 layout, RectangleF[] areas)
    {
        ItemHolder holder = new ItemHolder();
        holder.Layout = layout;
        RectangleF rectangleF = RectangleF.Empty;
        if (areas.Length != 0)
        {
            float num = areas.Sum(new Func<RectangleF, float>(StaticCallbacks.Instance.aeye));
            RectangleF rectangleF2 = AreaMath.cznc(areas, new Func<RectangleF, RectangleF>(StaticCallbacks.Instance.aeyf));
            // The rectangle from cznc is kept only when boiq of it exceeds 0.75 of the summed aeye
            // values of the areas; otherwise it is treated as empty.
            rectangleF = ((GeometryHelper.boiq(rectangleF2) / num > 0.75f) ? rectangleF2 : RectangleF.Empty);
            GeometryHelper.boiq(rectangleF);
        }
        if (holder.Layout.Edges().TrueForAll(new Predicate<EntryNodeValue>(StaticCallbacks.Instance.aeye)))
        {
            if (rectangleF.IsEmpty || !GeometryHelper.boiq(rectangleF, holder.Layout.Bounds(), AlphaLevel.GetNinety(), true))
            {
                return areas.All(new Func<RectangleF, bool>(holder.aeyh));
            }
        }
        return false;
    }

    private sealed partial class StaticCallbacks
    {
        /// <summary>
        /// One shared instance supplies the callbacks; methods with the same name differ by
        /// delegate type.
        /// </summary>
        public static readonly StaticCallbacks Instance = new StaticCallbacks();
    }

    private sealed partial class ItemHolder
    {
        /// <summary>
        /// Carries the layout into the aeyh callback used by IsCovered.
        /// </summary>
        public ShapeLayout5 Layout;
    }

    private sealed partial class ColorHolder
    {
        public EntryNodeValue Edge;
    }

    private sealed partial class RectHolder
    {
        /// <summary>
        /// Carries the input into the aeyl callback in IsAcceptable.
        /// </summary>
        public EntryInput Input;
    }

    private sealed partial class ShapeItemHolder
    {
        /// <summary>
        /// Carries the current layout into the aeyn edge filter in ListItems.
        /// </summary>
        public ShapeLayout5 Layout;
    }
}
