/// <summary>
/// Abstract element that keeps two points in private fields. The internal ResolveFirstPoint and
/// ResolveSecondPoint go through the virtual getters, so a subclass that overrides them changes
/// what callers receive without touching the stored fields.
/// </summary>
internal abstract class ElementBase2 : TreeNode8
{
  private Vector3D2 firstPoint;
  private Vector3D2 secondPoint;

  public abstract Transform2 GetTransform();

  public abstract string GetLabel();

  internal abstract ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable CreateDrawable();

  internal abstract void ApplyTransform(Transform2 transform);

  internal Vector3D2 ResolveFirstPoint() => this.GetFirstPoint();

  internal Vector3D2 ResolveSecondPoint() => this.GetSecondPoint();

  protected virtual Vector3D2 GetFirstPoint() => this.firstPoint;

  protected virtual void SetFirstPoint(Vector3D2 point) => this.firstPoint = point;

  protected virtual Vector3D2 GetSecondPoint() => this.secondPoint;

  protected virtual void SetSecondPoint(Vector3D2 point) => this.secondPoint = point;
}
