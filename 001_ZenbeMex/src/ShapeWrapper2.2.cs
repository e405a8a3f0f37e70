/*
 * Splits a DrawingShape into fragments that can be drawn separately, or merges its arrowheads and
 * body into a single shape. BuildShapeList clones the shape into an outline copy and, when
 * separateFill holds, a fill copy. The outline copy goes through BuildFragments, which collects
 * arrowheads first, lets the subclass add body pieces through AddShapeFragments, and then either
 * merges or reorders them. Merging runs CombineRegions, which groups body regions with the
 * arrowheads they touch, and then BuildShape, which pairs crossing regions into closed figures.
 * CollectOptions drives each choice, and keepWrapping carries the merge decision between steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Shaping;

internal abstract class ShapeWrapper2
{
    protected ShapeWrapper2(DrawingShape shape, CollectOptions options)
    {
        this.shape = shape;
        this.SetLayoutContext(options);
        // hasTranslucentFill is true only for a SolidFill whose ezvh().dicf() lies strictly
        // between 0 and 255; 0, 255 and fills that are not solid give false.
        SolidFill solidFill = ((this.shape.dbyc() != null && this.shape.dbyc().ceee() != null) ? (this.shape.dbyc().ceee() as SolidFill) : null);
        this.hasTranslucentFill = (solidFill != null && solidFill.ezvh().dicf() < byte.MaxValue && solidFill.ezvh().dicf() > 0);
    }

    protected abstract void AddShapeFragments(List<DrawingShape> fragments, DrawingShape shape);

    public List<DrawingShape> BuildShapeList()
    {
        // separateFill is false whenever edew is set. Otherwise it is true unless edex is set, in
        // which case it also needs a dbyc value whose ceel passes GeometryHelper3.evjb.
        bool separateFill = !this.GetLayoutContext().edew() && (!this.GetLayoutContext().edex() || (this.shape.dbyc() != null && GeometryHelper3.evjb(this.shape.dbyc().ceel())));
        // With neither a dbyc nor a dbyd value there is nothing to split, so the original shape is
        // returned alone rather than a clone.
        if (this.shape.dbyc() == null && this.shape.dbyd() == null)
        {
            List<DrawingShape> list = new List<DrawingShape>(1);
            list.Add(this.shape);
            return list;
        }
        DrawingShape outlineShape = (DrawingShape)this.shape.dwnh();
        if (separateFill)
        {
            // The value is cleared only when separateFill holds; if that leaves the copy with no
            // dbyd value as well, BuildFragments returns null for it.
            outlineShape.dbyc((FillSource2)null);
        }
        DrawingShape fillShape = null;
        // A solid fill equal to ColorValue2.Auto gets no separate fill fragment.
        if (separateFill && this.shape.dbyd() != null && (!(this.shape.dbyd() is SolidFill) || ((SolidFill)this.shape.dbyd()).ezvh() != ColorValue2.Auto))
        {
            fillShape = (DrawingShape)this.shape.dwnh();
            fillShape.dbyc(default(NodeWriter2));
            fillShape.dbyc(this.shape.dbyd());
        }
        // result can be null at this point. Example: a shape with a dbyc value, no dbyd value and
        // separateFill true gets no fill copy and a null outline result, so BuildShapeList itself
        // returns null.
        List<DrawingShape> result = this.BuildFragments(outlineShape);
        if (fillShape != null)
        {
            if (result == null)
            {
                result = new List<DrawingShape>(1);
            }
            // The fill copy always goes to index 0, ahead of the arrowheads and the outline
            // fragments.
            result.Insert(0, fillShape);
        }
        return result;
    }

    protected virtual void ClipRegions(List<PathShape3> regions, List<PathShape3> target)
    {
        // The default passes both lists to ccfx and then empties target, so ccfx sees what target
        // held before, but that content is gone by the time ClipAndAppend adds its result.
        CollectionHelper.ccfx<PathShape3>(regions, target);
        target.Clear();
    }

    protected virtual DrawingShape ApplyTextDistance(DrawingShape shape)
    {
        return ShapeFactory3.evfl(shape, this.GetLayoutContext().edey());
    }

    private List<DrawingShape> BuildFragments(DrawingShape shape)
    {
        if (shape.dbyc() == null && shape.dbyd() == null)
        {
            return null;
        }
        bool hasArrows = this.GetLayoutContext().edez() && ArrowheadBuilder.HasVisibleArrow(this.GetLayoutContext().edev());
        bool useDistance = this.GetLayoutContext().edew() || this.GetLayoutContext().edex();
        List<DrawingShape> list = new List<DrawingShape>();
        if (hasArrows || useDistance)
        {
            shape = this.ApplyTextDistance(shape);
        }
        ArrowheadBuilder.AddArrowheads(list, shape, this.GetLayoutContext().edev());
        // count is the number of arrowhead shapes, which sit at the start of list before anything
        // AddShapeFragments appends.
        int count = list.Count;
        // keepWrapping is recomputed only in this case; otherwise the value left by an earlier
        // call or by a subclass stays in force.
        if (this.GetLayoutContext().edew() || (count != 0 && (this.GetLayoutContext().edex() || this.hasTranslucentFill)))
        {
            this.SetKeepWrapping(this.CanWrapWithoutSplit(shape));
        }
        this.AddShapeFragments(list, shape);
        if (count != 0)
        {
            if (this.GetKeepWrapping())
            {
                DrawingShape merged = this.MergeFragments(list, count);
                list = new List<DrawingShape>(1);
                list.Add(merged);
            }
            else
            {
                // Three reversals move the body fragments ahead of the arrowheads while each group
                // keeps its own order. Example: A1 A2 B1 B2 B3 becomes B3 B2 B1 A2 A1, then B1 B2
                // B3 A2 A1, then B1 B2 B3 A1 A2.
                int num = list.Count - count;
                list.Reverse();
                list.Reverse(0, num);
                list.Reverse(num, count);
            }
        }
        return list;
    }

    private DrawingShape MergeFragments(IList<DrawingShape> shapes, int arrowCount)
    {
        foreach (DrawingShape item in shapes)
        {
            GroupShapesHandler.Attach(item.dbye());
        }
        DrawingShape merged = BuildShape(this.CombineRegions(shapes, arrowCount));
        // The merged shape takes its dbyc from this.shape.dbyc().ceee(), so the original shape
        // must have a dbyc value at this point.
        merged.dbyc(this.shape.dbyc().ceee());
        return merged;
    }

    private void ClipAndAppend(List<PathShape3> regions, List<PathShape3> target)
    {
        this.ClipRegions(regions, target);
        IList<PathShape3> list = obv.dchk(regions);
        if (list != null)
        {
            target.AddRange(list);
        }
    }

    private static bool EdgesIntersect(PathShape3 first, PathShape3 second)
    {
        if (first.dwdj().dmcv() < 2 || second.dwdj().dmcv() < 2)
        {
            return false;
        }
        LineSegment2[] segments = new LineSegment2[first.dwdj().dmcv()];
        int num;
        // The edges close the polygon by joining the last point back to the first, so a triangle
        // p0 p1 p2 gives the edges p0-p1, p1-p2 and p2-p0.
        for (num = 0; num < first.dwdj().dmcv(); num++)
        {
            PointF start = first.dwdj()[num];
            PointF end = ((num == first.dwdj().dmcv() - 1) ? first.dwdj()[0] : first.dwdj()[num + 1]);
            segments[num] = new LineSegment2(start, end);
        }
        int i;
        for (i = 0; i < second.dwdj().dmcv(); i++)
        {
            PointF start2 = second.dwdj()[i];
            PointF end2 = ((i == second.dwdj().dmcv() - 1) ? second.dwdj()[0] : second.dwdj()[i + 1]);
            LineSegment2 segment = new LineSegment2(start2, end2);
            // Every edge of second is tested against every edge of first, so the cost grows with
            // the product of the two point counts; the first hit returns at once.
            for (int j = 0; j < first.dwdj().dmcv(); j++)
            {
                if (LineSegment2.Intersect(segments[j], segment, new PointF[1], true))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static bool ContainsFirstPoint(PathShape3 inner, PathShape3 outer, bool checkEdges)
    {
        // Both paths need at least one point, and with checkEdges set any crossing edges give
        // false. Otherwise the result comes from passing inner's first point to outer.dwdj.
        return inner.dwdj().dmcv() != 0 && outer.dwdj().dmcv() != 0 && (!checkEdges || !EdgesIntersect(inner, outer)) && outer.dwdj(inner.dwdj()[0]);
    }

    protected virtual bool CanWrapWithoutSplit(DrawingShape shape)
    {
        // No dbyc value, a ceea of 0, or any dbyd value rules out merging.
        if (shape.dbyc() == null || shape.dbyc().ceea() == 0f || shape.dbyd() != null)
        {
            return false;
        }
        bool result = true;
        foreach (PathFigure figure in shape.dbye().aeha())
        {
            // A figure with copl set blocks merging unless edew is set and the original shape, not
            // the argument, has no dbyd value.
            if (figure.copl() && (!this.GetLayoutContext().edew() || this.shape.dbyd() != null))
            {
                result = false;
                break;
            }
        }
        return result;
    }

    private List<PathShape3> CombineRegions(IList<DrawingShape> shapes, int arrowCount)
    {
        List<PathShape3> list = new List<PathShape3>();
        IntList used = new IntList();
        for (int i = arrowCount; i < shapes.Count; i++)
        {
            PathShape3 region = GetFirstRegion(shapes, i);
            List<PathShape3> group = new List<PathShape3>();
            PathShape3 other;
            bool enclosed = IsEnclosedByAny(shapes, arrowCount, region);
            for (int j = 0; j < arrowCount; j++)
            {
                other = GetFirstRegion(shapes, j);
                // An arrowhead joins the group when its edges cross the region or when it accepts
                // the region's first point. The used list ensures it joins at most once across all
                // regions.
                if (EdgesIntersect(region, other) || ContainsFirstPoint(region, other, false))
                {
                    if (!used.dkxh(j))
                    {
                        group.Add(other);
                        used.dkxd(j);
                    }
                }
                // A region that no arrowhead encloses goes to the front of its group, and the
                // break ends the scan after arrowhead 0. An enclosed region is never added to its
                // own group.
                if (!enclosed)
                {
                    group.Insert(0, region);
                    break;
                }
            }
            this.ClipAndAppend(group, list);
        }
        for (int k = 0; k < arrowCount; k++)
        {
            if (!used.dkxh(k))
            {
                list.Add(GetFirstRegion(shapes, k));
            }
        }
        return list;
    }

    /// <summary>
    /// Consumes regions: each pass removes the first region and, if any later region crosses it,
    /// the first such partner as well, so the loop always ends. A crossing pair goes through
    /// obv.dchk, and each region that comes back becomes its own closed figure in one PathData; a
    /// null result adds nothing.
    /// </summary>
    private static DrawingShape BuildShape(IList<PathShape3> regions)
    {
        PathData pathData = new PathData();
        while (regions.Count > 0)
        {
            PathShape3 current = regions[0];
            PathShape3 partner = null;
            for (int i = 1; i < regions.Count; i++)
            {
                if (EdgesIntersect(current, regions[i]))
                {
                    partner = regions[i];
                    break;
                }
            }
            IList<PathShape3> list;
            if (partner != null)
            {
                list = obv.dchk(new List<PathShape3> { current, partner });
                regions.Remove(partner);
            }
            else
            {
                list = new List<PathShape3>(1);
                list.Add(current);
            }
            regions.Remove(current);
            if (list != null)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    PathFigure figure = new PathFigure();
                    figure.coph(true);
                    figure.copk().Add((Geometry)list[j]);
                    pathData.aeha().Add(figure);
                }
            }
        }
        return new DrawingShape(pathData);
    }

    private static bool IsEnclosedByAny(IList<DrawingShape> shapes, int count, PathShape3 region)
    {
        for (int i = 0; i < count; i++)
        {
            PathShape3 other = GetFirstRegion(shapes, i);
            if (!EdgesIntersect(region, other) && ContainsFirstPoint(region, other, false))
            {
                return true;
            }
        }
        return false;
    }

    private static PathShape3 GetFirstRegion(IList<DrawingShape> shapes, int index)
    {
        // Assumes at least one figure holding at least one geometry; a geometry that is not a
        // PathShape3 makes the cast throw InvalidCastException.
        return (PathShape3)shapes[index].dbye().aeha()[0].copk()[0];
    }

    protected CollectOptions GetLayoutContext()
    {
        return this.layoutContext;
    }

    protected void SetLayoutContext(CollectOptions options)
    {
        this.layoutContext = options;
    }

    protected bool GetKeepWrapping()
    {
        return this.keepWrapping;
    }

    protected void SetKeepWrapping(bool value)
    {
        this.keepWrapping = value;
    }

    private CollectOptions layoutContext;

    private bool keepWrapping;

    private readonly DrawingShape shape;

    private readonly bool hasTranslucentFill;
}
