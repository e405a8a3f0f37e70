/*
 * Intersects two-point segments with another segment, with the shape awcp builds from a polygon,
 * or with the shape eyyw builds from a polygon. Each Solve call writes parameter values from slot
 * 0 upward and returns how many are valid. Row 0 belongs to the first input and row 1 to the
 * second; slots past the returned count keep earlier values. Callers read results through
 * GetFirstValue, GetSecondValue, GetItem and GetNode after a solve. With resultIsPoints false,
 * points stays null and the point getters cannot be used.
 */
using System;

internal sealed class CurveIntersectionSolver
{
  /// <summary>
  /// Two rows of three slots: row 0 holds parameters on the first shape, row 1 on the second.
  /// </summary>
  private double[][] parameterValues = new double[2][]
  {
    new double[3],
    new double[3]
  };
  private DoublePoint2[] points;
  private bool resultIsPoints;

  public CurveIntersectionSolver(bool resultIsPoints = true)
  {
    this.resultIsPoints = resultIsPoints;
    if (!resultIsPoints)
      return;
    this.points = new DoublePoint2[3];
  }

  public Vector22 GetItem(int parameterIndex) => this.points[parameterIndex].ToFloatPoint();

  public double GetSecondValue(int parameterIndex) => this.parameterValues[1][parameterIndex];

  public double GetFirstValue(int parameterIndex) => this.parameterValues[0][parameterIndex];

  public int Solve(Vector22[] poly1, Vector22[] poly2)
  {
    LineSegment2 segment1 = new LineSegment2();
    LineSegment2 segment2 = new LineSegment2();
    segment1.Transform(poly1);
    segment2.Transform(poly2);
    return this.SolveLines(segment1, segment2);
  }

  /// <summary>
  /// A single crossing is rejected when it lies before the start of segment2 or outside segment1's
  /// 0..1 range; segment2 has no upper bound here. The two-point collinear result is returned
  /// unchecked.
  /// </summary>
  internal int SolveLines(LineSegment2 segment1, LineSegment2 segment2)
  {
    int count = this.ComputeLineIntersection(segment1, segment2);
    if (count == 1)
    {
      if (this.parameterValues[1][0] < 0.0)
        return 0;
      if (this.parameterValues[0][0] < 0.0 || this.parameterValues[0][0] > 1.0)
        return 0;
    }
    return count;
  }

  public int SolveCurveCurve(Vector22[] poly1, Vector22[] poly2)
  {
    Curve3 curve = new Curve3();
    curve.awcp(poly1);
    LineSegment2 line = new LineSegment2();
    line.Transform(poly2);
    CoordinateNormalizer normalizer = new CoordinateNormalizer(curve, line);
    CurveIntersector2 intersector = new CurveIntersector2(curve, line);
    double[] roots = new double[2];
    int newParameterValueCount = intersector.SolveCubicRoots(roots);
    int parameterValueCount = 0;
    // Roots whose line parameter from ParameterAt is negative are discarded; kept ones are packed
    // to the front of row 1 and of points.
    for (int newParameterValueIndex = 0; newParameterValueIndex < newParameterValueCount; ++newParameterValueIndex)
    {
      double parameterValue = roots[newParameterValueIndex];
      double numberValue = intersector.ParameterAt(parameterValue);
      if (numberValue >= 0.0)
      {
        this.parameterValues[1][parameterValueCount] = numberValue;
        if (this.resultIsPoints)
          this.points[parameterValueCount] = line.Lerp(numberValue);
        ++parameterValueCount;
      }
    }
    // Both this method and SolveSplineCurve hand this solver and the kept count to ApplyTransform
    // only when points are kept; neither writes row 0 directly.
    if (this.resultIsPoints)
      normalizer.ApplyTransform(this, parameterValueCount);
    return parameterValueCount;
  }

  public int SolveSplineCurve(Vector22[] poly1, Vector22[] poly2)
  {
    BilinearPatch patch = new BilinearPatch();
    patch.eyyw(poly1);
    LineSegment2 line = new LineSegment2();
    line.Transform(poly2);
    CoordinateNormalizer normalizer = new CoordinateNormalizer(patch, line);
    CurveClipper clipper = new CurveClipper(patch, line);
    double[] roots = new double[3];
    int newParameterValueCount = clipper.SolveRoots(roots);
    // When no root is found and poly2 is almost axis-aligned (the minor delta under 1% of the
    // major), the search retries along that axis at the mean of the other coordinate. Example:
    // (0,0)-(100,0.5) has ratio 0.005, so FindRootsAlongX runs with 0.25.
    if (newParameterValueCount == 0)
    {
      double deltaX = Math.Abs(poly2[1].cdkt - poly2[0].cdkt);
      double deltaY = Math.Abs(poly2[1].cdku - poly2[0].cdku);
      if (deltaX > deltaY && deltaY / deltaX < 0.01)
        newParameterValueCount = clipper.FindRootsAlongX(roots, (poly2[0].cdku + poly2[1].cdku) / 2f);
      else if (deltaY > deltaX && deltaX / deltaY < 0.01)
        newParameterValueCount = clipper.FindRootsAlongY(roots, (poly2[0].cdkt + poly2[1].cdkt) / 2f);
    }
    int parameterValueCount = 0;
    for (int newParameterValueIndex = 0; newParameterValueIndex < newParameterValueCount; ++newParameterValueIndex)
    {
      double newParameterValue = roots[newParameterValueIndex];
      double numberValue = clipper.ProjectParameter(newParameterValue);
      if (numberValue >= 0.0)
      {
        this.parameterValues[1][parameterValueCount] = numberValue;
        if (this.resultIsPoints)
          this.points[parameterValueCount] = line.Lerp(numberValue);
        ++parameterValueCount;
      }
    }
    if (this.resultIsPoints)
      normalizer.ApplyTransform(this, parameterValueCount);
    return parameterValueCount;
  }

  internal DoublePoint2 GetNode(int parameterIndex) => this.points[parameterIndex];

  /// <summary>
  /// The denominator is the cross product of the two directions. Example: (0,0)-(2,0) against
  /// (1,-1)-(1,1) gives denominator 4 and both parameters 0.5, meeting at (1,0).
  /// </summary>
  private int ComputeLineIntersection(LineSegment2 segment1, LineSegment2 segment2)
  {
    double deltaX1 = segment1[1].GetX() - segment1[0].GetX();
    double deltaY1 = segment1[1].GetY() - segment1[0].GetY();
    double deltaX2 = segment2[1].GetX() - segment2[0].GetX();
    double deltaY2 = segment2[1].GetY() - segment2[0].GetY();
    double denominator = deltaY2 * deltaX1 - deltaY1 * deltaX2;
    if (!NumericComparer.IsZeroSingle(denominator))
    {
      double offsetX = segment1[0].GetX() - segment2[0].GetX();
      double offsetY = segment1[0].GetY() - segment2[0].GetY();
      double numerator1 = offsetY * deltaX2 - deltaY2 * offsetX;
      double numerator2 = offsetY * deltaX1 - deltaY1 * offsetX;
      double parameter1 = numerator1 / denominator;
      double parameter2 = numerator2 / denominator;
      this.parameterValues[0][0] = parameter1;
      this.parameterValues[1][0] = parameter2;
      int newParameterValueCount = 1;
      this.StoreIntersectionPoints(segment1, newParameterValueCount);
      return newParameterValueCount;
    }
    // For parallel directions, the cross product of direction 1 with each start point differs
    // unless the segments are collinear; collinear input reports segment1's endpoints, at
    // parameters 0 and 1 in both rows.
    if (!NumericComparer.AreNearlyEqualSingle(deltaX1 * segment1[0].GetY() - deltaY1 * segment1[0].GetX(), deltaX1 * segment2[0].GetY() - deltaY1 * segment2[0].GetX()))
      return 0;
    this.parameterValues[0][0] = this.parameterValues[1][0] = 0.0;
    this.parameterValues[0][1] = this.parameterValues[1][1] = 1.0;
    int newParameterValueCount1 = 2;
    this.StoreIntersectionPoints(segment1, newParameterValueCount1);
    return newParameterValueCount1;
  }

  /// <summary>
  /// Points are always taken along segment1, the second only for the two-point collinear result.
  /// </summary>
  private void StoreIntersectionPoints(LineSegment2 segment1, int parameterValueCount)
  {
    if (!this.resultIsPoints)
      return;
    this.points[0] = segment1.Lerp(this.parameterValues[0][0]);
    if (parameterValueCount != 2)
      return;
    this.points[1] = segment1.Lerp(this.parameterValues[0][1]);
  }
}
