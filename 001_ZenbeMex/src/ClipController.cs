using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex.XAttr;

/// <summary>
/// Handles clipping and transform state during rendering of a page.
/// </summary>
internal sealed class ClipController
{
    private readonly TransformTracker mTracker;
    private readonly ClipPath mClipPath;
    [Link]
    private readonly FieldStateReader mReader;
    private readonly GraphicsStateStack mStateStack;
    private readonly ClipStateTracker mClipState;

    /// <summary>
    /// Constructs a clip controller.
    /// </summary>
    public ClipController(FieldStateReader reader)
    {
        mReader = reader;
        mTracker = new TransformTracker(reader);
        // Clipping starts as the whole page bounds.
        mClipState = new ClipStateTracker((RectangleF)reader.GetPage().GetBounds());
        // The clip path and state stack share this clip state and tracker, so changes made through
        // this controller are seen by both.
        mClipPath = new ClipPath((RectangleF)reader.GetPage().GetBounds(), mClipState, GetView());
        mStateStack = new GraphicsStateStack(mClipState, GetView());
    }

    /// <summary>
    /// Resets the clipping.
    /// </summary>
    public void ResetClip()
    {
        mClipState.CombineClip(Geometry2.CreateDefault(), CombineMode.Replace);
    }

    /// <summary>
    /// Combines a rectangle with the current clip.
    /// </summary>
    public void ClipToRectangle(RectangleF rect, CombineMode combineMode)
    {
        ApplyClip(new RectGeometry(rect), combineMode);
    }

    /// <summary>
    /// Combines a shape with the current clip based upon the shape index.
    /// </summary>
    public void ClipToShape(int shapeIndex, CombineMode combineMode)
    {
        PathData path = mReader.GetShapes().GetPath(shapeIndex);
        // Unknown shape indices are ignored, and the clip stays unchanged.
        if (path == null)
            return;

        ApplyClip(new StateWrapper(path), combineMode);
    }

    /// <summary>
    /// Combines a geometry with the current clip based upon the shape index.
    /// </summary>
    public void IntersectShape(int shapeIndex, CombineMode combineMode)
    {
        Geometry2 geometry = mReader.GetShapes().GetGeometry(shapeIndex);
        if (geometry == null)
            return;

        ApplyClip(geometry, combineMode);
    }

    private void ApplyClip(Geometry2 geometry, CombineMode combineMode)
    {
        // Geometry is taken into device space with the current view matrix before combining, so
        // all clip parts share one coordinate space.
        geometry = geometry.Transform(GetView().ComputeMatrix());
        mClipState.CombineClip(geometry, combineMode);
    }

    /// <summary>
    /// Scales the current clip by the transformed size.
    /// </summary>
    public void ScaleClip(SizeF scale)
    {
        // TransformVector applies only the linear part of the matrix, so the translation does not
        // change the scale.
        PointF pt = GetView().ComputeMatrix().TransformVector(new PointF(scale.Width, scale.Height));
        mClipState.ScaleClip(new SizeF(pt.X, pt.Y));
    }

    public void ApplyOffset(int id)
    {
        mStateStack.PushState(id);
    }

    public void ApplyZoom(int id)
    {
        mStateStack.PushPlainState(id);
    }

    public void ResetTransform(int id)
    {
        // Pushes state with an identity matrix.
        mStateStack.PushStateWithMatrix(id, new TransformMatrix());
    }

    public void ApplyTransform(int id, RectangleF bounds, RectangleF viewBox)
    {
        // The matrix maps the view box onto the bounds.
        mStateStack.PushStateWithMatrix(id, TransformMatrix.CreateFit(bounds, viewBox));
    }

    public void ClearTransform(int id)
    {
        mStateStack.PushStateWithClip(id);
    }

    /// <summary>
    /// Gets the tracker of the current transform.
    /// </summary>
    public TransformTracker GetView()
    {
        return mTracker;
    }

    /// <summary>
    /// Gets the clip path.
    /// </summary>
    public ClipPath GetClipPath()
    {
        return mClipPath;
    }
}
