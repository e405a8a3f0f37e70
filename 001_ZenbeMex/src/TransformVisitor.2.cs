/*
 * Walks a drawable's node tree as a visitor, carrying a stack of accumulated transform matrices
 * and a parallel stack of paths inherited from enclosing groups. Attach builds one visitor and
 * passes it to aaec on the drawable. Each VisitShape pushes exactly one matrix and one path, and
 * the matching VisitShapeEnd pops them, so the two calls must pair. A group whose content cannot
 * absorb the inherited matrix is isolated: it keeps the matrix on itself and its children start
 * from a fresh one. Other groups are flattened, pushing their matrix down into their descendants.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TransformVisitor : INodeVisitor2
{
    private readonly Stack<TransformMatrix> transforms = new Stack<TransformMatrix>();

    private readonly Stack<PathData> paths = new Stack<PathData>();

    private readonly UniqueSet<ShapeGroup> isolatedGroups = new UniqueSet<ShapeGroup>();

    private readonly ScaledLayoutConverter pathMerger = new ScaledLayoutConverter(1000f);

    private readonly bool runComputation;

    private readonly bool uniformScaling;

    private bool recursiveTransform;

    /// <summary>
    /// The base entries, a fresh matrix and a null path, keep Peek valid at the top level and stay
    /// in place because the paired visits pop only what they push.
    /// </summary>
    private TransformVisitor(bool d, bool e, bool x)
    {
        transforms.Push(new TransformMatrix());
        paths.Push(null);
        runComputation = d;
        recursiveTransform = e;
        uniformScaling = x;
    }

    public static void Attach(Drawable work, bool runComputation, bool recursiveTransform, bool uniformScaling)
    {
        TransformVisitor visitor = new TransformVisitor(runComputation, recursiveTransform, uniformScaling);
        work.aaec(visitor);
    }

    public override void VisitShape(ShapeGroup pattern)
    {
        if (RequiresIsolation(pattern))
        {
            IsolateGroup(pattern);
        }
        else
        {
            FlattenGroup(pattern);
        }
    }

    public override void VisitShapeEnd(ShapeGroup pattern)
    {
        if (isolatedGroups.ehts(pattern))
        {
            LeaveIsolatedGroup(pattern);
            return;
        }
        PopState();
    }

    public override void VisitGroup(DrawingShape d)
    {
        PushTransform(d.GetPrimaryColor());
        // With runComputation the combined matrix goes to dbyc and is baked into the path, and the
        // shape's own matrix is cleared; otherwise the combined matrix is stored back, or null
        // when elga holds for it.
        if (runComputation)
        {
            d.dbyc(CurrentTransform());
            d.SetPrimaryColor(null);
            ApplyTransform(d.bcgk());
        }
        else
        {
            d.SetPrimaryColor(CurrentTransform().elga() ? null : CurrentTransform());
        }
        PopTransform();
    }

    public override void VisitRun(ShapeNode2 d)
    {
        PushTransform(d.GetPrimaryColor());
        d.SetPrimaryColor(CurrentTransform());
        PopTransform();
    }

    public override void VisitBounds(Border3 d)
    {
        // Bounds are remapped through elfp only when elgb is false for the current matrix.
        if (!CurrentTransform().elgb())
        {
            RectangleF rect = CurrentTransform().elfp(d.ecrj());
            d.ecrg(rect.Location);
            d.ecrg(rect.Size);
        }
    }

    private void FlattenGroup(ShapeGroup d)
    {
        PushTransform(d.GetPrimaryColor());
        d.SetPrimaryColor(null);
        if (d.bcgl() != null)
        {
            d.bcgl().bhqe(CurrentTransform().elfp(d.bcgl().bhqd()));
            if (d.bcgl() is ParagraphInfo info && info.ajio() != null)
            {
                for (int i = 0; i < info.ajio().Count; i++)
                {
                    info.ajio()[i] = CurrentTransform().elfp(info.ajio()[i]);
                }
            }
        }
        if (recursiveTransform)
        {
            PathData path = TransformAndMergePath(d.bcgk());
            // The merged path stays on the group only when the group has some non-group content;
            // otherwise it is pushed for descendant groups to merge into their own paths.
            if (path != null && !ContainsOnlyGroups(d))
            {
                d.bcgk(path);
                path = null;
            }
            else
            {
                d.bcgk(null);
            }
            paths.Push(path);
        }
        else
        {
            ApplyTransform(d.bcgk());
            paths.Push(null);
        }
    }

    private void IsolateGroup(ShapeGroup d)
    {
        isolatedGroups.Add(d);
        PushTransform(d.GetPrimaryColor());
        d.SetPrimaryColor(CurrentTransform());
        if (recursiveTransform)
        {
            if (CurrentTransform().elga())
            {
                d.bcgk(TransformAndMergePath(d.bcgk()));
            }
            else if (CurrentTransform().elfu())
            {
                d.bcgk(null);
            }
            else
            {
                // The transformed path is mapped back through the inverse because the group keeps
                // the combined matrix on itself.
                PathData path = TransformAndMergePath(d.bcgk());
                if (path != null)
                {
                    TransformMatrix inverse = CurrentTransform().elfv();
                    path.aegy(inverse);
                }
                d.bcgk(path);
            }
        }
        else
        {
            ApplyTransform(d.bcgk());
        }
        // The temporary combined matrix is dropped and a fresh one pushed, so the children of an
        // isolated group start from that fresh matrix rather than the inherited one.
        PopTransform();
        paths.Push(null);
        transforms.Push(new TransformMatrix());
    }

    private void PopState()
    {
        transforms.Pop();
        paths.Pop();
    }

    private void LeaveIsolatedGroup(ShapeGroup d)
    {
        isolatedGroups.ehtt(d);
        PopState();
    }

    private PathData TransformAndMergePath(PathData d)
    {
        PathData path = CopyTransformed(d);
        // Four cases: when both the node's own path and the inherited path exist, pathMerger
        // merges them; own path only gives the transformed copy; inherited path only gives a clone
        // made with aegz; neither gives null.
        path = ((path != null) ? ((CurrentPath() != null) ? pathMerger.Merge(CurrentPath(), path) : path) : ((CurrentPath() != null) ? CurrentPath().aegz() : null));
        return path;
    }

    private bool RequiresIsolation(DrawingBuilder d)
    {
        for (int i = 0; i < d.ahss(); i++)
        {
            IHasPrimaryColor owner;
            if (d[i] is Border3)
            {
                if (CurrentTransform().elgb())
                {
                    return true;
                }
                // When d itself carries a matrix, the first Border3 child decides the result from
                // elgb on that matrix, and later children are not examined.
                owner = d as IHasPrimaryColor;
                if (owner != null)
                {
                    return owner.GetPrimaryColor() != null && owner.GetPrimaryColor().elgb();
                }
            }
            if (uniformScaling && d[i] is HitTestElement element && element.ctdb() == LineStyle2.Hairline)
            {
                return true;
            }
            // Nested ShapeGroups are not searched here; only other builder children are.
            if (!(d[i] is ShapeGroup) && d[i] is DrawingBuilder child && RequiresIsolation(child))
            {
                return true;
            }
        }
        return false;
    }

    private static bool ContainsOnlyGroups(DrawingBuilder d)
    {
        // An empty builder counts as group-only; any leaf that is neither a group nor a builder
        // makes the result false.
        for (int i = 0; i < d.ahss(); i++)
        {
            if (!(d[i] is ShapeGroup))
            {
                if (!(d[i] is DrawingBuilder child))
                {
                    return false;
                }
                if (!ContainsOnlyGroups(child))
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void PushTransform(TransformMatrix d)
    {
        TransformMatrix matrix = CurrentTransform().elfw();
        if (!TransformMatrix.elfp(d))
        {
            // Prepend puts the node's matrix before the inherited one in the product; when the
            // static elfp check holds for d, the copy of the current matrix is pushed unchanged.
            matrix.elfp(d, MatrixOrder.Prepend);
        }
        transforms.Push(matrix);
    }

    private void PopTransform()
    {
        transforms.Pop();
    }

    private PathData CopyTransformed(PathData d)
    {
        if (d == null)
        {
            return null;
        }
        PathData path = d.aegz();
        ApplyTransform(path);
        return path;
    }

    private void ApplyTransform(PathData d)
    {
        if (d != null)
        {
            d.aegy(CurrentTransform());
        }
    }

    private TransformMatrix CurrentTransform()
    {
        return transforms.Peek();
    }

    private PathData CurrentPath()
    {
        return paths.Peek();
    }
}
