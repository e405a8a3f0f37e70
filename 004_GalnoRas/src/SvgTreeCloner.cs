/*
 * Builds a copy of a drawing tree by visiting it and applying each node's accumulated transform to
 * the copied geometry. Two stacks move in step with the visit: one holds the combined transform at
 * the current depth, the other holds the copy group that receives new children. Both start with a
 * fresh root entry from the constructor. CloneTree returns that root group, so the copied element
 * ends up as its child.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Copies a drawing tree and applies the accumulated transforms to the copied elements.
/// </summary>
internal sealed class SvgTreeCloner : NodeVisitor
{
    private readonly Stack<CloneableNode> _groups = new Stack<CloneableNode>();
    private readonly Stack<TransformMatrix> _transforms = new Stack<TransformMatrix>();

    private SvgTreeCloner()
    {
        // Balanced push and pop pairs leave these bottom entries in place, so Peek has an entry to
        // read at every depth.
        _transforms.Push(new TransformMatrix());
        _groups.Push(new CloneableNode());
    }

    /// <summary>
    /// Copies the specified element together with its children.
    /// </summary>
    public static DrawingElement2 CloneTree(DrawingElement2 element)
    {
        var cloner = new SvgTreeCloner();
        element.Accept(cloner);
        return cloner.CurrentGroup();
    }

    public override void Visit(CloneableNode node)
    {
        PushGroup(node);
    }

    public override void Leave(CloneableNode node)
    {
        PopGroup();
    }

    public override void Visit(AnnotationShape shape)
    {
        PushTransform(shape.Format());
        AnnotationShape copy = shape.Duplicate();
        copy.SetFormat(null);
        copy.SetTarget(TransformPath(copy.Target()));
        copy.ApplyTransform(CurrentTransform());
        CurrentGroup().AddChild(copy);
        PopTransform();
    }

    public override void Visit(DrawingShape shape)
    {
        // The shape's own data and style are reused, and only its bounding rectangle is mapped
        // through the current transform, so the copy gets the transformed location and size.
        RectangleF bounds = CurrentTransform().TransformRectangle(shape.Bounds());
        var copy = new DrawingShape(bounds.Location, bounds.Size, shape.Data(), shape.Style());
        CurrentGroup().AddChild(copy);
    }

    public override void Visit(StyledText text)
    {
        PushTransform(text.Format());
        var copy = (StyledText)text.Clone();
        // Unlike the other copies, the text copy keeps the full accumulated transform as its
        // format rather than having it applied to its geometry.
        copy.SetFormat(CurrentTransform());
        bool hasTarget = text.Target() != null;
        if (hasTarget)
        {
            // A text target becomes a wrapper group whose path is the target transformed inside
            // PushGroup. The copy is added under that group, and the group is popped straight
            // after.
            var targetGroup = new CloneableNode();
            targetGroup.SetTarget(copy.Target());
            PushGroup(targetGroup);
            copy.SetTarget(null);
        }

        CurrentGroup().AddChild(copy);
        if (hasTarget)
        {
            PopGroup();
        }

        PopTransform();
    }

    private void PushTransform(TransformMatrix transform)
    {
        // Cloning keeps the parent's entry unchanged when the node's transform is multiplied in,
        // and a null format just repeats the parent's transform.
        TransformMatrix combined = CurrentTransform().Clone();
        if (transform != null)
        {
            combined.Multiply(transform, MatrixOrder.Prepend);
        }

        _transforms.Push(combined);
    }

    private void PopTransform()
    {
        _transforms.Pop();
    }

    private TransformMatrix CurrentTransform()
    {
        return _transforms.Peek();
    }

    private void PushGroup(CloneableNode node)
    {
        PushTransform(node.Format());
        var group = new CloneableNode();
        group.SetTarget(TransformPath(node.Target()));
        CurrentGroup().AddChild(group);
        _groups.Push(group);
    }

    private void PopGroup()
    {
        _groups.Pop();
        // Both stacks are popped together because PushGroup pushed one entry onto each.
        _transforms.Pop();
    }

    private PathBuilder TransformPath(PathBuilder path)
    {
        if (path == null)
        {
            return null;
        }

        PathBuilder copy = path.Clone();
        copy.Transform(CurrentTransform());
        return copy;
    }

    private CloneableNode CurrentGroup()
    {
        return _groups.Peek();
    }
}
