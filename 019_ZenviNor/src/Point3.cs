/// <summary>
/// Holds three mutable float coordinates; Clone copies them into a new Point3 and sets its state to
/// the result of calling Clone on this point's state.
/// </summary>
internal sealed class Point3 : CloneableBase
{
  private float x;
  private float y;
  private float z;

  public Point3(float x, float y, float z)
  {
    this.x = x;
    this.y = y;
    this.z = z;
  }

  public float get_Z() => this.z;

  public void set_Z(float value) => this.z = value;

  public override object Clone()
  {
    Point3 point = new Point3(this.x, this.y, this.z);
    point.SetState((DrawingState2) this.GetState().Clone());
    return (object) point;
  }

  public float get_X() => this.x;

  public void set_X(float value) => this.x = value;

  public float get_Y() => this.y;

  public void set_Y(float value) => this.y = value;
}
