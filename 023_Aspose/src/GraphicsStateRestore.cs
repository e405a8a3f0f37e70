/*
 * Applies a matrix to the sink's graphics after saving the current transform and pushing the clip
 * and the matrix onto the sink.
 */
using System.Drawing.Drawing2D;

#nullable disable
internal sealed class GraphicsStateRestore : MetafileRenderer
{
  public GraphicsStateRestore(ActionContext context, ActionOwner owner)
    : base(context, owner)
  {
  }

  protected override void ApplyMatrix(Matrix d, ValueSink v)
  {
    System.Drawing.Graphics g = v.Get<System.Drawing.Graphics>();
    v.SaveTransform(g.Transform);
    v.Push(g.Clip);
    v.Push(d);
    g.ResetClip();
    // A clone is inverted because d itself was pushed and is still needed for the final multiply.
    Matrix transformMatrix = d.Clone();
    transformMatrix.Invert();
    v.GetClipRegion().Transform(transformMatrix);
    transformMatrix.Dispose();
    g.MultiplyTransform(d);
  }
}
