/*
 * Shape entry parsed from flat coordinate lists into a center, start and end point, a width and
 * optional start and sweep angles. Its scale is derived from the end point. It can shift its
 * center by a transform's origin, maps Direction values to display strings, and compares the
 * geometric fields plus label for equality.
 */
#nullable disable
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[TagAttribute]
internal sealed class VectorShape : ColorEntry
{
  private float width;
  private Vector4D center;
  private Vector4D start;
  private Vector4D end;
  private string label;
  private float scale;
  private float startAngle;
  private float sweepAngle;
  private bool isVisible;
  private List<PointD3> children = new List<PointD3>();

  public VectorShape()
  {
  }

  public Vector4D GetCenter() => this.center;

  public void SetCenter(Vector4D value) => this.center = value;

  public float GetStartAngle() => this.startAngle;

  public void SetStartAngle(float value) => this.startAngle = value;

  public float GetSweepAngle() => this.sweepAngle;

  public void SetSweepAngle(float value) => this.sweepAngle = value;

  public Vector4D GetStart() => this.start;

  public void SetStart(Vector4D value) => this.start = value;

  public Vector4D GetEnd() => this.end;

  public void SetEnd(Vector4D value) => this.end = value;

  public string GetLabel() => this.label;

  public void SetLabel(string value) => this.label = value;

  public float GetScale() => this.scale;

  public void SetScale(float value) => this.scale = value;

  public float GetWidth() => this.width;

  public void SetWidth(float value) => this.width = value;

  /// <summary>
  /// Divides each component of the end point by scale. While scale holds the value Parse set, the
  /// result has unit length: end (3,4,0) with scale 5 gives (0.6,0.8,0). A zero scale gives
  /// infinity or NaN components.
  /// </summary>
  public Vector4D ComputeNormalizedCenter()
  {
    double num1 = this.GetEnd().GetX() / (double) this.GetScale();
    double num3 = this.GetEnd().GetY() / (double) this.GetScale();
    double num4 = this.GetEnd().GetZ() / (double) this.GetScale();
    return new Vector4D(num1, num3, num4, 1.0);
  }

  [SpecialName]
  public override string GetTypeName() => StringDecoder.DecodeString(312958342);

  public bool GetIsVisible() => this.isVisible;

  public void SetIsVisible(bool value) => this.isVisible = value;

  public List<PointD3> GetChildren() => this.children;

  public void SetChildren(List<PointD3> value) => this.children = value;

  public override void Parse(
    string colorAndLine,
    List<int> types,
    List<float> coords,
    List<string> annot)
  {
    base.Parse(colorAndLine, types, coords, annot);
    // coords needs at least 10 entries: 0-2 center, 3-5 start, 6-8 end, 9 width. A shorter list
    // throws ArgumentOutOfRangeException.
    this.center = new Vector4D((double) coords[0], (double) coords[1], (double) coords[2], 1.0);
    this.start = new Vector4D((double) coords[3], (double) coords[4], (double) coords[5], 1.0);
    this.end = new Vector4D((double) coords[6], (double) coords[7], (double) coords[8], 1.0);
    this.width = coords[9];
    // With at least 12 coords, indices 10 and 11 give the angles. Otherwise the arc starts at 0
    // and sweeps a full turn of 2π.
    if (coords.Count > 11)
    {
      this.startAngle = coords[10];
      this.sweepAngle = coords[11];
    }
    else
    {
      this.startAngle = 0.0f;
      this.sweepAngle = 6.2831855f;
    }
    // Scale comes from Vector4D.Distance between the origin point and end, so this line must
    // follow end's assignment.
    this.scale = (float) Vector4D.Distance(new Vector4D(0.0, 0.0, 0.0, 1.0), this.end);
  }

  public override void ApplyTransform(DwgPropertyObject matrix)
  {
    base.ApplyTransform(matrix);
    // Only the center moves by the transform origin, and each origin component is narrowed to
    // float before adding; start, end and scale stay as parsed.
    this.center.SetX(this.center.GetX() + (float) matrix.GetOrigin().X);
    this.center.SetY(this.center.GetY() + (float) matrix.GetOrigin().Y);
    this.center.SetZ(this.center.GetZ() + (float) matrix.GetOrigin().Z);
  }

  protected override string GetDisplayText(object o)
  {
    if (o is Direction)
    {
      // Forward gets one string, and every other Direction value gets the second.
      if ((Direction) o == Direction.Forward)
        return StringDecoder.DecodeString(312641409);
      return StringDecoder.DecodeString(312957964);
    }
    return base.GetDisplayText(o);
  }

  public override bool Equals(object o)
  {
    VectorShape other;
    // isVisible and children are not compared, and the vectors are compared with Vector4D's ==
    // operator.
    return base.Equals(o) && (other = o as VectorShape) != null && this.width == other.width && this.center == other.center && this.start == other.start && this.end == other.end && this.label == other.label && this.scale == other.scale && this.startAngle == other.startAngle && this.sweepAngle == other.sweepAngle;
  }

  /// <summary>
  /// Stays consistent with Equals, because two shapes that are equal here must first be equal under
  /// base.Equals.
  /// </summary>
  public override int GetHashCode() => base.GetHashCode();
}
