/*
 * Holds a start point, end point, width, closed flag and point list for one record. Initialize
 * fills the two points and the width from packed real values. OnInsert offsets the start point by
 * an insert's position. Equality requires the base to match as well as both points.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;

internal sealed class DirectedPointEntity : ResultHolderBase
{
  private Point3D startPoint;
  private Point3D endPoint;
  private double width;
  private bool closed;
  private List<Vector3D2> points = new List<Vector3D2>();

  public Point3D GetStartPoint() => this.startPoint;

  public void SetStartPoint(Point3D value) => this.startPoint = value;

  public Point3D GetEndPoint() => this.endPoint;

  public void SetEndPoint(Point3D value) => this.endPoint = value;

  public double GetWidth() => this.width;

  public void SetWidth(double value) => this.width = value;

  [SpecialName]
  public override string GetTypeName() => ResourceStrings2.GetString(-923330841);

  public bool GetClosed() => this.closed;

  public void SetClosed(bool value) => this.closed = value;

  public List<Vector3D2> GetPoints() => this.points;

  public void SetPoints(List<Vector3D2> value) => this.points = value;

  public override void Initialize(
    string psectionsNextSectionName,
    List<int> ppackedInteger16Values,
    List<float> ppackedRealValues,
    List<string> ppackedStringValues)
  {
    base.Initialize(psectionsNextSectionName, ppackedInteger16Values, ppackedRealValues, ppackedStringValues);
    // Reals 0–2 form the start point and 3–5 the end point, so at least six values are required.
    // Index 6 is not read by this method.
    this.startPoint = new Point3D((double) ppackedRealValues[0], (double) ppackedRealValues[1], (double) ppackedRealValues[2], 1.0);
    this.endPoint = new Point3D((double) ppackedRealValues[3], (double) ppackedRealValues[4], (double) ppackedRealValues[5], 1.0);
    // The width is taken from index 7 only when more than seven reals are present; otherwise it
    // keeps its current value.
    if (ppackedRealValues.Count <= 7)
      return;
    this.width = (double) ppackedRealValues[7];
  }

  public override void OnInsert(CadInsertObject insertObject)
  {
    base.OnInsert(insertObject);
    // The insertion point is narrowed to float before being added to the start point's
    // coordinates.
    this.startPoint.X += (float) insertObject.InsertionPoint.X;
    this.startPoint.Y += (float) insertObject.InsertionPoint.Y;
    this.startPoint.Z += (float) insertObject.InsertionPoint.Z;
  }

  protected override string FormatValue(object keyFlagObject)
  {
    if (!(keyFlagObject is TraversalOrder))
      return base.FormatValue(keyFlagObject);
    // TraversalOrder.Forward maps to a resource string and every other TraversalOrder maps to an
    // empty string; any other value goes to the base formatter.
    return (TraversalOrder) keyFlagObject == TraversalOrder.Forward ? ResourceStrings2.GetString(-923331013) : string.Empty;
  }

  public override bool Equals(object obj)
  {
    if (!base.Equals(obj))
      return false;
    DirectedPointEntity other = obj as DirectedPointEntity;
    if (other == null)
      return false;
    return this.startPoint == other.startPoint && this.endPoint == other.endPoint;
  }

  /// <summary>
  /// Any two objects that Equals accepts have already passed base.Equals, so hashing on the base
  /// alone stays consistent with that check.
  /// </summary>
  public override int GetHashCode() => base.GetHashCode();
}
