/*
 * Base for layout elements built from child elements; it keeps its own position, bounds, content
 * bounds and right-to-left flag in step with the children. AddChild grows these values as each
 * child arrives. Remove2 recomputes them from the children that remain, and ReplaceChild clears
 * the group and re-adds the whole list. Visiting and text output go to each child in insertion
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

internal abstract class ShapeGroup2 : LayoutElement2
{
    private readonly List<LayoutElement2> children;
    protected ShapeGroup2()
    {
        children = new List<LayoutElement2>();
    }
    protected ShapeGroup2(IEnumerable<LayoutElement2> elements) : this()
    {
        if (elements != null)
        {
            foreach (LayoutElement2 m in elements)
            {
                AddChild(m);
            }
        }
    }
    /// <summary>
    /// Enumerable.Max throws on an empty sequence, so this needs at least one child.
    /// </summary>
    public override int Level()
    {
        return children.Max(m => m.Level());
    }
    public override bool HasContent()
    {
        // An empty group counts as having content.
        return children.Count == 0 || children.All(m => m.HasContent());
    }
    public IReadOnlyList<LayoutElement2> GetChildren()
    {
        return children;
    }
    public override void Accept(NodeVisitor visitor)
    {
        foreach (LayoutElement2 m in children)
        {
            m.Accept(visitor);
        }
    }
    public virtual void Remove2(LayoutElement2 element)
    {
        children.Remove(element);
        RecalculateBounds();
        RecalculatePosition();
    }
    /// <summary>
    /// Works on a copy so Clear2 can empty the real list. A null newElement turns the call into a
    /// removal, and re-adding every child rebuilds position and bounds from scratch.
    /// </summary>
    public bool ReplaceChild(LayoutElement2 oldElement, LayoutElement2 newElement)
    {
        List<LayoutElement2> list = children.ToList();
        int num = list.IndexOf(oldElement);
        if (num == -1)
            return false;
        list.RemoveAt(num);
        if (newElement != null)
            list.Insert(num, newElement);
        Clear2();
        foreach (LayoutElement2 j in list)
            AddChild(j);
        return true;
    }
    public virtual void Clear2()
    {
        // IsRightToLeft is not reset here, so after re-adding it can only stay set or become set.
        Bounds(RectangleF.Empty);
        ContentBounds(RectangleF.Empty);
        Position(PointF.Empty);
        children.Clear();
    }
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (LayoutElement2 m in children)
            stringBuilder.Append(m);
        return stringBuilder.ToString();
    }
    protected void AddChild(LayoutElement2 element)
    {
        // Must run before the child is added, because ExtendPosition takes the first child's
        // position as is when the list is still empty.
        ExtendPosition(element);
        Bounds(UnionBounds(Bounds(), element.Bounds()));
        ContentBounds(UnionBounds(ContentBounds(), element.ContentBounds()));
        children.Add(element);
        element.Container(this);
        // The flag becomes set when the first child added is right-to-left and then stays set
        // through later additions.
        IsRightToLeft(IsRightToLeft() || ((children.Count == 1) && children[0].IsRightToLeft()));
    }
    /// <summary>
    /// Skips all position, bounds and direction updates, so the group's geometry does not include
    /// this child.
    /// </summary>
    protected void AddChildWithoutLayout(LayoutElement2 element)
    {
        children.Add(element);
        element.Container(this);
    }
    /// <summary>
    /// Treats RectangleF.Empty as no bounds: for example, unioning Empty with a rectangle returns
    /// that rectangle unchanged.
    /// </summary>
    protected RectangleF UnionBounds(RectangleF first, RectangleF second)
    {
        if (first != System.Drawing.RectangleF.Empty)
            return !(second != System.Drawing.RectangleF.Empty) ? first : System.Drawing.RectangleF.Union(first, second);
        return second;
    }
    /// <summary>
    /// Keeps the group position at the smallest X and smallest Y seen, taken independently.
    /// </summary>
    private void ExtendPosition(LayoutElement2 element)
    {
        if (children.Count == 0)
        {
            Position(element.Position());
            return;
        }
        PointF pointF = element.Position();
        float num = pointF.X;
        pointF = Position();
        float x = Math.Min(num, pointF.X);
        pointF = element.Position();
        float y = pointF.Y;
        pointF = Position();
        float y1 = Math.Min(y, pointF.Y);
        Position(new PointF(x, y1));
    }
    private void RecalculateBounds()
    {
        Bounds(RectangleExtensions.UnionAll(children, m => m.Bounds()));
        ContentBounds(RectangleExtensions.UnionAll(children, m => m.ContentBounds()));
    }
    private void RecalculatePosition()
    {
        // Seeding with float.MaxValue lets the first child's coordinates win; with no children
        // left, the position stays at float.MaxValue in both axes.
        Position(new PointF(float.MaxValue, float.MaxValue));
        foreach (LayoutElement2 m in children)
            ExtendPosition(m);
    }
}
