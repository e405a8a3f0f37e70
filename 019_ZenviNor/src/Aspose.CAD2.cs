/*
 * Turns a spline entity into a sampled list of points and, for rendering, wraps those points in a
 * dash-aware polyline node. Every public entry point goes through GetSplinePoints with its own
 * sample count: the arc-quality count for Convert, 8 for CollectEntities and 4 for the point
 * queries. GetSplinePoints first asks the renderer's bounds object (avai, then avaz) for points
 * under a key built from the entity handle and step count. Otherwise it evaluates the curve,
 * passes the points to avay under the same key, transforms or projects them, and drops
 * near-duplicates. Splines of degree 3 or 0 are sampled as chained cubic Bezier segments; other
 * degrees go through a rational B-spline evaluator.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class SplineConverter2 : EntityRendererBase, IEntityCollector, ICadEntityHandler
{
  [SpecialName]
  public override CadEntityTypeName GetEntityType() => CadEntityTypeName.SPLINE;

  public override NodeBase5 Convert(
    CadEntityBase entity,
    CadRenderer settings,
    TransformEntry wrapper)
  {
    ShapeGroup polyline = DashPatternHelper.CreateLineWithDashes(wrapper, entity.LineTypeName, entity.LayerName, entity.LineScale, settings);
    PathGeometry3 geometry = new PathGeometry3();
    int steps = 20;
    // When the renderer has no rasterization options, Low applies, giving 10 samples per segment;
    // any Arc value outside the three cases keeps the default of 20.
    switch (settings.GetRasterizationOptions() == null ? RasterizationQualityValue.Low : settings.GetRasterizationOptions().Quality.Arc)
    {
      case RasterizationQualityValue.Low:
        steps = 10;
        break;
      case RasterizationQualityValue.Medium:
        steps = 20;
        break;
      case RasterizationQualityValue.High:
        steps = 30;
        break;
    }
    // Passing false projects the samples through the renderer's transform instead of keeping model
    // coordinates.
    List<Vector3D2> points = SplineConverter2.GetSplinePoints(entity, settings, settings.GetTransform(), steps, settings.GetRasterizationQuality(), false);
    // A spline that yields no points produces no node at all, so callers must accept null.
    if (points == null || points.Count == 0)
      return null;
    // When elde is positive, splines whose scaled bounding box is tiny but not flat are skipped
    // (see IsClosedAt).
    if (settings.elde > 0.0 && this.IsClosedAt(points, settings.elde))
      return null;
    geometry.AddPolyline(points.ToArray());
    polyline.AddChild(geometry);
    return polyline;
  }

  /// <summary>
  /// Takes the smaller side of the points' bounding box, using the second entry of GetMinMaxBounds
  /// minus the first, and multiplies it by scale. It returns true only when the result lies
  /// strictly between 0 and 0.0001. Example: width 0.002, height 0.05 and scale 0.01 give 0.00002,
  /// so true. A perfectly flat spline gives 0, so false.
  /// </summary>
  public override bool IsClosedAt(List<Vector3D2> points, double scale)
  {
    List<Vector3D2> bounds = CadLayoutRenderer.GetMinMaxBounds(points);
    double width = bounds[1].GetX() - bounds[0].GetX();
    double size = Math.Min(bounds[1].GetY() - bounds[0].GetY(), width) * scale;
    return size > 0.0 && size < 0.0001;
  }

  /// <summary>
  /// Uses a fixed 8 samples per segment and the caller's transform, projecting the points to screen
  /// space.
  /// </summary>
  public List<Vector3D2> CollectEntities(
    CadEntityBase entity,
    CadRenderer settings,
    Matrix4 transform,
    bool saveModelCoordinates)
  {
    return SplineConverter2.GetSplinePoints(entity, settings, transform, 8, settings.GetRasterizationQuality(), false);
  }

  /// <summary>
  /// Four samples per segment are enough for these coarse point queries, projected with the
  /// renderer's own transform.
  /// </summary>
  public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer settings) => SplineConverter2.GetSplinePoints(entity, settings, settings.GetTransform(), 4, settings.GetRasterizationQuality(), false);

  /// <summary>
  /// Returns a single array of points kept in model coordinates, transformed by the block transform
  /// built from the renderer.
  /// </summary>
  public override List<Vector3D2[]> __nf40ca9cfee52633f85510f72(
    CadEntityBase entity,
    CadRenderer settings)
  {
    Matrix4 transform = ViewTransformBuilder.ComputeBlockTransform(settings);
    return new List<Vector3D2[]>()
    {
      SplineConverter2.GetSplinePoints(entity, settings, transform, 4, settings.GetRasterizationQuality(), true).ToArray()
    };
  }

  private static List<Vector3D2> GetSplinePoints(
    CadEntityBase entity,
    CadRenderer settings,
    Matrix4 transform,
    int steps,
    RasterizationQualityValue quality,
    bool saveModelCoordinates)
  {
    List<Vector3D2> points = null;
    // When avaz returns points, they are returned as is; the transform, flag and quality are
    // handed to avaz rather than applied below.
    if (settings.GetBounds() != null && settings.GetBounds().avai(entity.ObjectHandle))
      points = settings.GetBounds().avaz(string.Format(ResourceStrings2.GetString(-923324538), (object) entity.ObjectHandle, (object) steps), transform, saveModelCoordinates, quality);
    if (points == null)
    {
      // The cast throws for any entity that is not a CadSpline.
      CadSpline cadSpline = (CadSpline) entity;
      if (cadSpline.CurveDegree == 3 || cadSpline.CurveDegree == 0)
        points = SplineConverter2.EvaluateBezierSegments(entity, steps, quality, saveModelCoordinates);
      else
        points = SplineConverter2.EvaluateNurbs(entity, steps, quality, saveModelCoordinates);
      // Only EvaluateBezierSegments can return null, when its curve cannot be built; the raw
      // control points then stand in for the curve.
      if (points == null)
      {
        points = new List<Vector3D2>();
        foreach (Cad3DPoint controlPoint in cadSpline.ControlPoints)
          points.Add(new Vector3D2(controlPoint.X, controlPoint.Y, controlPoint.Z));
      }
      // The key must match the one used for avaz above, or later lookups under this handle and
      // step count will not find these points.
      if (settings.GetBounds() != null)
        settings.GetBounds().avay(string.Format(ResourceStrings2.GetString(-923324538), (object) entity.ObjectHandle, (object) steps), points);
      for (int index = 0; index < points.Count; ++index)
      {
        Point3D point3D = new Point3D(points[index]);
        // Model-coordinate output is transformed in place by gjmr, while screen output goes
        // through ProjectPoint, which also takes the quality.
        if (saveModelCoordinates)
        {
          point3D.gjmr(transform);
          points[index] = new Vector3D2(point3D.X, point3D.Y, point3D.Z);
        }
        else
          points[index] = EntityRendererBase.ProjectPoint(point3D, transform, quality);
      }
      // Points closer than 1e-6 are merged. This also collapses the doubled endpoints that
      // adjacent Bezier segments share.
      if (points.Count > 1)
        points = TextLayoutHelper.RemoveClosePoints(points, 1E-06f);
    }
    return points;
  }

  /// <summary>
  /// Samples a rational B-spline of any degree. It takes control points and knots from SplineCurve2
  /// when IsValidSpline rejects the entity, and from the entity directly otherwise.
  /// </summary>
  private static List<Vector3D2> EvaluateNurbs(
    CadEntityBase entity,
    int steps,
    RasterizationQualityValue quality,
    bool saveModelCoordinates)
  {
    List<Vector3D2> result = new List<Vector3D2>();
    CadSpline cadSpline = (CadSpline) entity;
    List<Point3D> controlPoints = new List<Point3D>();
    List<double> knots = new List<double>();
    if (!SplineCurve2.IsValidSpline(cadSpline))
    {
      SplineCurve2 curve = new SplineCurve2(cadSpline);
      controlPoints.AddRange((IEnumerable<Point3D>) curve.GetControlPoints());
      knots.AddRange((IEnumerable<double>) curve.GetKnots());
    }
    else
    {
      foreach (Cad3DPoint controlPoint in cadSpline.ControlPoints)
        controlPoints.Add(new Point3D(controlPoint.X, controlPoint.Y, controlPoint.Z));
      foreach (double knotValue in cadSpline.KnotValues)
        knots.Add(knotValue);
    }
    // Dividing every knot by the last one makes the parameter end at 1, matching the 0..1 sampling
    // below. For example, knots 0,0,0,0,2,4,4,4,4 become 0,0,0,0,0.5,1,1,1,1.
    double lastKnot = knots.Count > 0 ? knots[knots.Count - 1] : 1.0;
    for (int index = 0; index < knots.Count; ++index)
      knots[index] = knots[index] / lastKnot;
    // With fewer than 6 knots, or if any of the first three knots is not within about 1e-4 of
    // zero, the curve is not sampled and the control points are returned as the polyline.
    if (knots.Count < 6 || Math.Abs(knots[0]) > 9.9999997473787516E-05 || Math.Abs(knots[1]) > 9.9999997473787516E-05 || Math.Abs(knots[2]) > 9.9999997473787516E-05)
    {
      List<Vector3D2> rawPoints = new List<Vector3D2>();
      foreach (Point3D point3D in controlPoints)
        rawPoints.Add(new Vector3D2(point3D.X, point3D.Y, point3D.Z));
      return rawPoints;
    }
    // Without stored weights, every control point gets -1. A uniform weight cancels in the
    // rational division, so the curve then behaves as an unweighted B-spline.
    List<double> weights = new List<double>();
    for (int index = 0; index < cadSpline.WeightParams.Count; ++index)
      weights.Add(cadSpline.WeightParams[index]);
    foreach (Point3D point3D in controlPoints)
    {
      if (cadSpline.WeightParams.Count == 0)
        weights.Add(-1.0);
    }
    List<Point3D> samples = new List<Point3D>();
    // Produces steps samples with parameters i/(steps-1), so both ends are included: 4 steps give
    // 0, 1/3, 2/3 and 1.
    for (int index = 0; index < steps; ++index)
    {
      float time = (float) index / (float) (steps - 1);
      samples.Add(SplineConverter2.EvaluateRationalPoint((double) time, controlPoints, weights, cadSpline.CurveDegree, knots));
    }
    // Samples with a NaN coordinate are dropped instead of being passed to the geometry.
    foreach (Point3D point3D in samples)
    {
      Vector3D2 point = new Vector3D2(point3D.X, point3D.Y, point3D.Z);
      if (saveModelCoordinates)
      {
        if (!double.IsNaN(point.GetX()) && !double.IsNaN(point.GetY()) && !double.IsNaN(point.GetY()))
          result.Add(point);
      }
      else if (!double.IsNaN(point.GetX()) && !double.IsNaN(point.GetY()))
        result.Add(point);
    }
    return result;
  }

  /// <summary>
  /// Computes sum(w_i*N_i*P_i) / sum(w_i*N_i). The basis count follows the weight list, so the
  /// weight list must be at least as long as the control point list. The result is narrowed to
  /// float precision and given a fourth component of 1.
  /// </summary>
  private static Point3D EvaluateRationalPoint(
    double time,
    List<Point3D> controlPoints,
    List<double> wieghtPoints,
    int degree,
    List<double> knots)
  {
    double sumX = 0.0;
    double sumY = 0.0;
    double sumZ = 0.0;
    double weightSum = 0.0;
    double[] basis = new double[wieghtPoints.Count];
    for (int i = 0; i < wieghtPoints.Count; ++i)
    {
      basis[i] = SplineConverter2.BasisFunction(time, i, degree, knots);
      double weighted = basis[i] * wieghtPoints[i];
      weightSum += weighted;
    }
    for (int i = 0; i < controlPoints.Count; ++i)
    {
      sumX += controlPoints[i].X * wieghtPoints[i] * basis[i] / weightSum;
      sumY += controlPoints[i].Y * wieghtPoints[i] * basis[i] / weightSum;
      sumZ += controlPoints[i].Z * wieghtPoints[i] * basis[i] / weightSum;
    }
    return new Point3D((double) (float) sumX, (double) (float) sumY, (double) (float) sumZ, 1.0);
  }

  /// <summary>
  /// Evaluates the B-spline basis function N_{i,k}(time) with the Cox–de Boor recurrence, built as
  /// a triangle in one array of k+1 entries. Degree-0 values for the k+1 spans starting at knot i
  /// are raised one degree per outer pass. saved carries the left-hand term to the next entry.
  /// </summary>
  private static double BasisFunction(double time, int i, int k, List<double> t)
  {
    double[] values = new double[k + 1];
    int lastIndex = t.Count - 1;
    // Spans are half-open, so at the very last knot every function would be 0. Forcing the first
    // function to 1 at t[0] and the last one (index lastIndex-k-1) to 1 at the end knot makes the
    // curve reach its end control points. Comparing with double.Epsilon amounts to exact equality.
    if (i == 0 && Math.Abs(time - t[0]) < double.Epsilon || i == lastIndex - k - 1 && Math.Abs(time - t[lastIndex]) < double.Epsilon)
      return 1.0;
    // Outside its support [t[i], t[i+k+1]) the function is zero, which spares the recurrence.
    if (time < t[i] || time >= t[i + k + 1])
      return 0.0;
    for (int index = 0; index <= k; ++index)
      values[index] = time < t[i + index] || time >= t[i + index + 1] ? 0.0 : 1.0;
    for (int index1 = 1; index1 <= k; ++index1)
    {
      double saved = 0.0;
      if (Math.Abs(values[0]) > double.Epsilon)
        saved = (time - t[i]) * values[0] / (t[i + index1] - t[i]);
      for (int index2 = 0; index2 < k - index1 + 1; ++index2)
      {
        double knotLeft = t[i + index2 + 1];
        double knotRight = t[i + index2 + index1 + 1];
        // Zero entries skip the division, so repeated knots (zero-length spans) never divide by
        // zero.
        if (Math.Abs(values[index2 + 1]) < double.Epsilon)
        {
          values[index2] = saved;
          saved = 0.0;
        }
        else
        {
          double temp = values[index2 + 1] / (knotRight - knotLeft);
          values[index2] = saved + (knotRight - time) * temp;
          saved = (time - knotLeft) * temp;
        }
      }
    }
    return values[0];
  }

  /// <summary>
  /// Samples the curve as cubic Bezier pieces between consecutive fit points. Returns null when
  /// SplineCurve2 cannot build a curve, which sends the caller to its control-point fallback.
  /// </summary>
  private static List<Vector3D2> EvaluateBezierSegments(
    CadEntityBase entity,
    int steps,
    RasterizationQualityValue quality,
    bool saveModelCoordinates)
  {
    CadSpline cadSpline = (CadSpline) entity;
    List<Point3D> samples = new List<Point3D>();
    List<Point3D> controlPoints = new List<Point3D>();
    List<Point3D> fitPoints = new List<Point3D>();
    List<double> knots = new List<double>();
    if (!SplineCurve2.IsValidSpline(cadSpline))
    {
      SplineCurve2 curve = new SplineCurve2(cadSpline);
      if (!curve.TryBuildCurve())
        return null;
      fitPoints.AddRange((IEnumerable<Point3D>) curve.GetFitPointsCopy());
      controlPoints.AddRange((IEnumerable<Point3D>) curve.GetControlPoints());
      knots.AddRange((IEnumerable<double>) curve.GetKnots());
    }
    else
    {
      foreach (Cad3DPoint controlPoint in cadSpline.ControlPoints)
        controlPoints.Add(new Point3D(controlPoint.X, controlPoint.Y, controlPoint.Z));
      foreach (Cad3DPoint fitPoint in cadSpline.FitPoints)
        fitPoints.Add(new Point3D(fitPoint.X, fitPoint.Y, fitPoint.Z));
      foreach (double knotValue in cadSpline.KnotValues)
        knots.Add(knotValue);
    }
    // Each fit-point gap needs two inner handles. presentKnots is the knot count minus twice the
    // degree: 8 knots and 4 control points give 8 - 2*3 = 2. With 3 fit points, 4 are required, so
    // awba runs twice.
    int requiredKnots = (fitPoints.Count - 1) * 2;
    int presentKnots = knots.Count - 2 * (knots.Count - controlPoints.Count - 1);
    for (int index = 0; index < requiredKnots - presentKnots; ++index)
    {
      // The index is the knot count minus the control point count, plus twice the loop index; with
      // 8 knots and 4 control points, the first call uses knot 4. Both lists are passed to awba.
      int knotIndex = knots.Count - controlPoints.Count - 1 + 1 + index * 2;
      SplineHelper.awba(knots[knotIndex], knots, controlPoints);
    }
    // Segment i runs from fit point i to fit point i+1, using control points 2i+1 and 2i+2 as
    // handles, so there must be at least 2*(fitPoints-1)+1 control points. Three fit points at 10
    // steps give 20 samples.
    for (int index1 = 0; index1 < fitPoints.Count - 1; ++index1)
    {
      for (int index2 = 0; index2 < steps; ++index2)
      {
        double time = (double) index2 / (double) (steps - 1);
        samples.Add(SplineConverter2.CubicBezier(time, fitPoints[index1], controlPoints[index1 * 2 + 1], controlPoints[index1 * 2 + 2], fitPoints[index1 + 1]));
      }
    }
    List<Vector3D2> result = new List<Vector3D2>();
    for (int index = 0; index < samples.Count; ++index)
    {
      Point3D point3D = samples[index];
      Vector3D2 point = new Vector3D2(point3D.X, point3D.Y, point3D.Z);
      // In model-coordinate output Z is also checked for NaN; for projected output only X and Y
      // matter.
      if (saveModelCoordinates)
      {
        if (!double.IsNaN(point.GetX()) && !double.IsNaN(point.GetY()) && !double.IsNaN(point.GetZ()))
          result.Add(point);
      }
      else if (!double.IsNaN(point.GetX()) && !double.IsNaN(point.GetY()))
        result.Add(point);
    }
    return result;
  }

  /// <summary>
  /// Evaluates a cubic Bezier in Bernstein form. Time 0 returns startPoint and time 1 returns
  /// endPoint; at 0.5 the weights are 1/8, 3/8, 3/8 and 1/8.
  /// </summary>
  private static Point3D CubicBezier(
    double time,
    Point3D startPoint,
    Point3D startControlPoint,
    Point3D endControlPoint,
    Point3D endPoint)
  {
    double inverse = 1.0 - time;
    double timeSquared = time * time;
    double inverseSquared = inverse * inverse;
    double inverseCubed = inverseSquared * inverse;
    double timeCubed = timeSquared * time;
    double startWeight = 3.0 * inverseSquared * time;
    double endWeight = 3.0 * inverse * timeSquared;
    return startPoint * inverseCubed + startControlPoint * startWeight + endControlPoint * endWeight + endPoint * timeCubed;
  }
}
