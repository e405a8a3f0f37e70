/// <summary>
/// Wraps a PathBuilder as a Region2; Transform applies the matrix to a clone of the path and wraps
/// that clone, and ApplyTransform passes this wrapper to ApplyLayout.
/// </summary>
internal sealed class ContextWrapper : Region2
{
  private readonly PathBuilder target;

  public ContextWrapper(PathBuilder target)
  {
    this.target = target;
  }

  public override void ApplyTransform(ISettingsApplier applier)
  {
    applier.ApplyLayout(this);
  }

  public override Region2 Transform(TransformMatrix matrix)
  {
    PathBuilder clone = this.GetTarget().Clone();
    clone.Transform(matrix);
    return new ContextWrapper(clone);
  }

  public PathBuilder GetTarget()
  {
    return this.target;
  }
}
