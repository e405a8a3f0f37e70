/*
 * Deep-copies scene nodes of a few known kinds and re-enables whole subtrees. CloneNode on a
 * NodeBase5 tests the runtime type in a fixed order and hands off to a type-specific private
 * overload. Container kinds copy their own settings and then clone each child in index order, so
 * the copy keeps the original's child order. Every copy is enabled, whatever the source's state.
 */
using System.Linq;

internal static class NodeCopyExtensions
{
    public static NodeBase5 CloneNode(this NodeBase5 a)
    {
        // A node of none of the listed kinds is returned as the same instance, not a copy. The
        // result can then be shared with the original tree.
        NodeBase5 result = a;
        if (a is VisitableNode2)
        {
            return CloneNode((VisitableNode2)a);
        }

        if (a is ShapeGroup)
        {
            return CloneNode((ShapeGroup)a);
        }

        if (a is PathGeometry3)
        {
            return CloneNode((PathGeometry3)a);
        }

        if (a is BezierSegment)
        {
            return CloneNode((BezierSegment)a);
        }

        if (a is Polyline2)
        {
            return CloneNode((Polyline2)a);
        }

        if (a is PointSequence3)
        {
            return CloneNode((PointSequence3)a);
        }

        if (a is TextShape)
        {
            return CloneNode((TextShape)a);
        }

        return result;
    }

    internal static void MarkDirtyRecursive(this NodeBase5 a)
    {
        // Enables the node and, for containers, every descendant depth-first. A null node or null
        // child is skipped.
        if (a != null)
        {
            a.SetEnabled(true);
            ContainerElement container = a as ContainerElement;
            if (container != null)
            {
                for (int i = 0; i < container.ChildCount(); i++)
                {
                    MarkDirtyRecursive(container[i]);
                }
            }
        }
    }

    private static VisitableNode2 CloneNode(this VisitableNode2 a)
    {
        VisitableNode2 copy = new VisitableNode2();
        copy.SetMerged(a.IsMerged());
        copy.SetValue(a.GetValue());
        // Extended data is added one pair at a time to the copy's own collection, rather than by
        // handing over the source collection.
        foreach (LabelPair item in a.GetExtendedData())
        {
            copy.GetExtendedData().Add(item.GetFirst(), item.GetSecond());
        }
        // The nested entity, label and current value are passed on exactly as the getters return
        // them. These objects are not cloned here.
        copy.SetNestedEntity(a.GetNestedEntity());
        copy.SetLabel(a.GetLabel());
        copy.SetCurrent(a.GetCurrent());
        copy.SetEnabled(true);
        for (int i = 0; i < a.ChildCount(); i++)
        {
            copy.AddChild(CloneNode(a[i]));
        }
        return copy;
    }

    private static ShapeGroup CloneNode(this ShapeGroup a)
    {
        ShapeGroup copy = new ShapeGroup();
        copy.SetMerged(a.IsMerged());
        // Transform, paint, nested entity, current value and clip are likewise passed on as
        // returned, without cloning.
        copy.SetTransform(a.GetTransform());
        copy.SetTransformApplied(a.IsTransformApplied());
        copy.SetPaint(a.GetPaint());
        copy.SetNestedEntity(a.GetNestedEntity());
        copy.SetCurrent(a.GetCurrent());
        copy.SetClip(a.GetClip());
        copy.SetEnabled(true);
        foreach (LabelPair item in a.GetExtendedData())
        {
            copy.GetExtendedData().Add(item.GetFirst(), item.GetSecond());
        }
        for (int i = 0; i < a.ChildCount(); i++)
        {
            copy.AddChild(CloneNode(a[i]));
        }
        return copy;
    }

    private static PathGeometry3 CloneNode(this PathGeometry3 a)
    {
        PathGeometry3 copy = new PathGeometry3();
        copy.SetClosed(a.IsClosed());
        copy.SetEnabled(true);
        copy.SetMerged(a.IsMerged());
        for (int i = 0; i < a.ChildCount(); i++)
        {
            copy.AddChild(CloneNode(a[i]));
        }
        return copy;
    }

    private static BezierSegment CloneNode(this BezierSegment a)
    {
        // Leaf segment: it is rebuilt from its curve and style and has no children to visit.
        BezierSegment result = new BezierSegment(a.GetCurve(), a.GetStyle());
        result.SetEnabled(true);
        return result;
    }

    private static PointSequence3 CloneNode(this PointSequence3 a)
    {
        // ToArray builds a new array from the points, so the copy does not hold the original's
        // point array, even if the point objects themselves are shared.
        PointSequence3 result = new PointSequence3(a.GetPoints().ToArray(), a.GetKind());
        result.SetEnabled(true);
        return result;
    }

    private static Polyline2 CloneNode(this Polyline2 a)
    {
        Polyline2 copy = new Polyline2(a.GetPoints().ToArray(), a.GetKind());
        copy.SetEnabled(true);
        return copy;
    }

    private static TextShape CloneNode(this TextShape a)
    {
        // The constructor takes the font, location, bounds, position, text, size and line width.
        // The remaining state, including the nested entity passed to SetStyle and the stored
        // opacity, is set afterwards.
        TextShape copy = new TextShape(a.GetFont(), a.GetLocation(), a.GetBounds(), a.GetPosition(), a.GetText(), a.GetSize(), a.GetLineWidth());
        copy.SetEnabled(true);
        copy.SetValue(a.GetValue());
        copy.SetStyle(a.GetNestedEntity());
        copy.SetColor(a.GetColor());
        copy.SetVisible(a.IsVisible());
        copy.SetCurrent(a.GetCurrent());
        copy.SetMode(a.GetMode());
        copy.SetOpacity(a.GetStoredOpacity());
        return copy;
    }
}
