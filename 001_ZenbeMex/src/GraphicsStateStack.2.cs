/*
 * Saves and restores transform and clip states keyed by an index and a scope, and inserts a shape
 * at the end of a field. Saving pushes an entry built from the two trackers. Restoring pops back
 * through the oldest matching entry and hands the trackers that entry's saved state plus whatever
 * the remaining Local entries combine to.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

/// <summary>
/// Keeps a stack of saved transform and clip states and restores them by index.
/// </summary>
internal sealed class GraphicsStateStack
{
    private readonly ClipStateTracker mClipTracker;
    private readonly TransformTracker mTransformTracker;
    private readonly Stack<RenderContext2> mTransforms = new Stack<RenderContext2>();

    public GraphicsStateStack(ClipStateTracker clipTracker, TransformTracker transformTracker)
    {
        mClipTracker = clipTracker;
        mTransformTracker = transformTracker;
    }

    public void PushState(int index)
    {
        RenderContext2 transform = new RenderContext2(index, StateScope.Root, mTransformTracker.GetTransform(), mClipTracker.GetClipState());
        mTransforms.Push(transform);
    }

    /// <summary>
    /// Despite the name, this pops and restores the Root entry saved for the index; with no match
    /// nothing changes.
    /// </summary>
    public void PushPlainState(int index)
    {
        RestoreState(index, StateScope.Root);
    }

    public void PushStateWithMatrix(int index, TransformMatrix matrix)
    {
        // Unlike PushState, the entry is Local and stores the transform the tracker returns after
        // appending the matrix.
        RenderContext2 transform = new RenderContext2(index, StateScope.Local, mTransformTracker.AppendTransform(matrix), mClipTracker.ExtractClipState());
        mTransforms.Push(transform);
    }

    public void PushStateWithClip(int index)
    {
        RestoreState(index, StateScope.Local);
    }

    private void RestoreState(int index, StateScope scope)
    {
        RenderContext2 t = FindAndPop(index, scope);
        if (t == null)
            return;

        // The helpers run after the pop, so they combine only the Local entries still below the
        // restored one.
        mTransformTracker.SetTransform(t.GetFontInfo(), GetLocalTransform());
        mClipTracker.SetClipState(t.GetStyleInfo(), GetLocalClip());
    }

    /// <summary>
    /// Stack enumeration runs from top to bottom, so the last match kept is the oldest one, and
    /// every entry above it is popped with it. Example: bottom to top A(1, Root), B(2, Local), C(1,
    /// Root); index 1 with Root selects A and pops C, B and A.
    /// </summary>
    private RenderContext2 FindAndPop(int index, StateScope scope)
    {
        RenderContext2 lastTransform = null;
        foreach (RenderContext2 transform in mTransforms)
        {
            if (transform.GetPageIndex() == index && transform.GetLayoutInfo() == scope)
                lastTransform = transform;
        }
        if (lastTransform == null)
            return null;

        while (mTransforms.Count > 0)
        {
            RenderContext2 trans = mTransforms.Pop();
            if (trans == lastTransform)
                return trans;
        }
        return null;
    }

    private TransformMatrix GetLocalTransform()
    {
        TransformMatrix factor = new TransformMatrix();
        foreach (RenderContext2 t in mTransforms)
        {
            if (t.GetLayoutInfo() == StateScope.Local)
                factor.Multiply(t.GetFontInfo().ToMatrix(), MatrixOrder.Prepend);
        }
        return factor;
    }

    private Geometry2 GetLocalClip()
    {
        Geometry2 clip = Geometry2.CreateDefault();
        foreach (RenderContext2 t in mTransforms)
        {
            if (t.GetLayoutInfo() == StateScope.Local)
                clip = clip.Combine(t.GetStyleInfo().GetGeometry());
        }

        return clip;
    }
}

/// <summary>
/// Inserts a shape at the end of a field.
/// </summary>
internal sealed class FieldShapeUpdater : FieldCommandBase
{
    private readonly Shape mShape;

    internal FieldShapeUpdater(Field field, Shape shape) : base(field)
    {
        mShape = shape;
    }

    /// <summary>
    /// Inserts inside the field's update scope; with a null shape the builder only moves to the
    /// field end.
    /// </summary>
    internal override void Execute()
    {
        using (GetField().GetUpdateState().BeginScope())
        {
            DocumentBuilder nodeManager = new DocumentBuilder(GetDocument());
            nodeManager.MoveTo(GetField().End);
            if (mShape != null)
                nodeManager.InsertNode(mShape);
        }
    }
}
