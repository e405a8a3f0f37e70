/*
 * Converts a CAD spline between its two definitions: control points with knots, or fit points with
 * flags and end tangents. The constructor picks the form from which of the spline's lists are
 * filled and records it in kind. TryBuildCurve then computes the other form into the fields, and
 * the getters read the results. For control-point input, fit points are every third working
 * control point after awba calls on the knots. For fit-point input, the points are reduced,
 * rotated and densified as needed, then passed to SplineSolver.Fit for a degree-3 curve.
 */
# pragma warning disable
using ZenviNor;
using ZenviNor.Primitives;
using System.Collections.Generic;
using System;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.CadExceptions.ImageFormats;
internal sealed class SplineCurve2 : SplineHelper
{
    private SplineCurve2.SplineKind kind;

    private SplineHelper.SplineFlags flags;

    private double[] startTangent;

    private double[] endTangent;

    private double[] knots;

    private double[][] controlPoints;

    private double[][] fitPoints;

    public SplineCurve2(CadSpline spline)
    {
        // The control form needs control points and knots with no fit points; the fit form needs
        // fit points alone. Any other mix, such as control points without knots or both point
        // lists filled, throws ArgumentException.
        if (spline.ControlPoints.Count > 0 && spline.FitPoints.Count == 0 && spline.KnotValues.Count > 0)
        {
            this.Initialize(spline.ControlPoints, spline.KnotValues);
            return;
        }
        if (spline.ControlPoints.Count == 0 && spline.FitPoints.Count > 0 && spline.KnotValues.Count == 0)
        {
            this.Initialize(spline.FitPoints, (SplineHelper.SplineFlags)(int)spline.fqgt(), spline.StartTangent, spline.EndTangent);
            return;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923311003));
    }

    public Point3D[] GetFitPoints()
    {
        return SplineCurve2.ToPoints(this.fitPoints);
    }

    /// <summary>
    /// Uses the cubic weights (1-t)^3, 3(1-t)^2 t, 3(1-t) t^2 and t^3; at t = 0.5 these are 0.125,
    /// 0.375, 0.375 and 0.125. The t*t term is computed in float before widening.
    /// </summary>
    public static Point3D EvaluateBezier(float t, Point3D p0, Point3D p1, Point3D p2, Point3D p3)
    {
        double num = 1f - t;
        double num2 = (double)(t * t);
        double num3 = num * num;
        double num4 = num3 * num;
        double num5 = num2 * t;
        return p0 * num4 + p1 * (3.0 * num3 * (double)t) + p2 * (3.0 * num * num2) + p3 * num5;
    }

    /// <summary>
    /// Returns true only when the control point, fit point and knot counts are all positive. It
    /// reads the Number properties, not the list counts the constructor checks.
    /// </summary>
    public static bool IsValidSpline(CadSpline spline)
    {
        if (spline.ControlPointsNumber > 0 && spline.FitPointsNumber > 0 && spline.KnotsNumber > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Dispatches on kind, and both compute methods overwrite fields. Any exception, such as an
    /// index past the end of a working list, is turned into false.
    /// </summary>
    public bool TryBuildCurve()
    {
        bool result;
        try
        {
            SplineCurve2.SplineKind splineKind = this.kind;
            if (splineKind == SplineCurve2.SplineKind.ControlPoints)
            {
                result = this.ComputeFitPoints();
            }
            else if (splineKind == SplineCurve2.SplineKind.FitPoints)
            {
                result = this.ComputeControlPoints();
            }
            else
            {
                result = false;
            }
        }
        catch
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made by the caller alter this instance's knots.
    /// </summary>
    public double[] GetKnots()
    {
        return this.knots;
    }

    public Point3D[] GetControlPoints()
    {
        return SplineCurve2.ToPoints(this.controlPoints);
    }

    public Point3D[] GetFitPointsCopy()
    {
        return SplineCurve2.ToPoints(this.fitPoints);
    }

    private static double[][] ToCoordinates(List<Cad3DPoint> points)
    {
        int count = points.Count;
        double[][] array = new double[count][];
        for (int i = 0; i < count; i++)
        {
            array[i] = new double[3];
            array[i][0] = points[i].X;
            array[i][1] = points[i].Y;
            array[i][2] = points[i].Z;
        }
        return array;
    }

    private static double[][] ToCoordinates(List<Point3D> points)
    {
        int count = points.Count;
        double[][] array = new double[count][];
        for (int i = 0; i < count; i++)
        {
            array[i] = new double[3];
            array[i][0] = points[i].X;
            array[i][1] = points[i].Y;
            array[i][2] = points[i].Z;
        }
        return array;
    }

    private static double[] ToCoordinates(Cad3DPoint point)
    {
        return new double[]
        {
            point.X,
            point.Y,
            point.Z
        };
    }

    private static Point3D[] ToPoints(double[][] points)
    {
        Point3D[] array = new Point3D[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            // W is always 1.
            array[i] = new Point3D(points[i][0], points[i][1], points[i][2], 1.0);
        }
        return array;
    }

    /// <summary>
    /// Three or more points whose segments each have a cross product with the first segment within
    /// 0.0001 are reduced to the first and last point.
    /// </summary>
    private static void CollapseCollinear(ref double[][] points)
    {
        // Fewer than three points are left as they are. The tolerance is absolute, so it does not
        // scale with segment length. For example, (0,0,0), (1,0,0), (3,0,0) gives zero cross
        // products and collapses to (0,0,0) and (3,0,0).
        if (points.Length < 3)
        {
            return;
        }
        double num = points[0][0] - points[1][0];
        double num2 = points[0][1] - points[1][1];
        double num3 = points[0][2] - points[1][2];
        bool flag = true;
        // Compares each segment's direction against the first segment's through their cross
        // product, so a step mirrored about an axis does not match.
        for (int i = 1; i < points.Length - 1; i++)
        {
            double num4 = points[i][0] - points[i + 1][0];
            double num5 = points[i][1] - points[i + 1][1];
            double num6 = points[i][2] - points[i + 1][2];
            double num7 = num5 * num3 - num6 * num2;
            double num8 = num6 * num - num4 * num3;
            double num9 = num4 * num2 - num5 * num;
            if (Math.Abs(num7) > 0.0001 || Math.Abs(num8) > 0.0001 || Math.Abs(num9) > 0.0001)
            {
                flag = false;
                break;
            }
        }
        if (flag)
        {
            int num10 = points.Length - 1;
            // Builds new rows, so the original arrays are not changed; only the reference passed
            // by ref is replaced.
            points = new double[][]
            {
                new double[]
                {
                    points[0][0],
                    points[0][1],
                    points[0][2]
                },
                new double[]
                {
                    points[num10][0],
                    points[num10][1],
                    points[num10][2]
                }
            };
        }
    }

    /// <summary>
    /// Makes one cubic span for a straight line from the first two points, with knots clamped at 0
    /// and the segment length. From (0,0,0) to (3,0,0) the knots are 0,0,0,0,3,3,3,3 and the
    /// control points have X values 0, 1, 2 and 3.
    /// </summary>
    private static void BuildLineSpline(double[][] points, out double[][] extendedPoints, out double[] knots)
    {
        double num = points[0][0] - points[1][0];
        double num2 = points[0][1] - points[1][1];
        double num3 = points[0][2] - points[1][2];
        double num4 = Math.Sqrt(num * num + num2 * num2 + num3 * num3);
        knots = new double[]
        {
            0.0,
            0.0,
            0.0,
            0.0,
            num4,
            num4,
            num4,
            num4
        };
        extendedPoints = new double[4][];
        extendedPoints[0] = new double[]
        {
            points[0][0],
            points[0][1],
            points[0][2]
        };
        // The end control point is the second point.
        extendedPoints[3] = new double[]
        {
            points[1][0],
            points[1][1],
            points[1][2]
        };
        // Since num holds first minus second, subtracting i/3 of it steps from the first point
        // toward the second.
        for (int i = 1; i < 3; i++)
        {
            extendedPoints[i] = new double[]
            {
                points[0][0] - num * (double)i / 3.0,
                points[0][1] - num2 * (double)i / 3.0,
                points[0][2] - num3 * (double)i / 3.0
            };
        }
    }

    /// <summary>
    /// Returns false with zero sin and cos when X rises by at least 10 at every step, and no
    /// rotation is then used. Otherwise only the first three points count. The rotation turns the
    /// middle point's offset from the chord midpoint onto +Y.
    /// </summary>
    private static bool TryGetRotation(double[][] points, out double sin, out double cos)
    {
        int num = points.Length;
        bool flag = false;
        for (int i = 1; i < num; i++)
        {
            if (points[i - 1][0] > points[i][0] || points[i][0] - points[i - 1][0] < 10.0)
            {
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            sin = 0.0;
            cos = 0.0;
            return false;
        }
        double[] array = points[0];
        double[] array2 = points[1];
        double[] array3 = points[2];
        int num2 = array.Length;
        double[] array4 = new double[num2];
        for (int j = 0; j < num2; j++)
        {
            array4[j] = (array3[j] + array[j]) / 2.0;
        }
        // Length of the median from the middle point in plan. A zero median, as with three evenly
        // spaced points on a line in plan, falls back to the direction of the chord from the first
        // to the last point.
        double num6 = Math.Sqrt(Math.Pow(array2[0] - array4[0], 2.0) + Math.Pow(array2[1] - array4[1], 2.0));
        if (num6 == 0.0)
        {
            double num5 = Math.Sqrt(Math.Pow(array3[0] - array[0], 2.0) + Math.Pow(array3[1] - array[1], 2.0));
            // This sin and cos turn the chord onto the +X axis.
            cos = (array3[0] - array[0]) / num5;
            sin = (array[1] - array3[1]) / num5;
            return true;
        }
        // For plan points (0,0), (-5,5), (0,10) the median is (-5,0), giving cos 0 and sin -1.
        // RotatePoints then maps them to (0,0), (5,5), (10,0), so X rises.
        cos = (array2[1] - array4[1]) / num6;
        sin = (array2[0] - array4[0]) / num6;
        return true;
    }

    /// <summary>
    /// Rotates X and Y of each row in place and leaves Z as it is. changesign negates sin, which
    /// gives the inverse rotation.
    /// </summary>
    private static void RotatePoints(double sin, double cos, bool changesign, ref double[][] points)
    {
        if (changesign)
        {
            sin = -sin;
        }
        for (int i = 0; i < points.Length; i++)
        {
            double num = points[i][0] * cos - points[i][1] * sin;
            double num2 = points[i][0] * sin + points[i][1] * cos;
            points[i][0] = num;
            points[i][1] = num2;
        }
    }

    /// <summary>
    /// Treats Y as a function of X. Each span is cut into 11 equal X steps, and the 10 interior
    /// points get Y from awbh for that span and Z from the first point. Three points become 23, and
    /// the method always returns true.
    /// </summary>
    private static bool Densify(double[][] points, out double[][] newDiPoints)
    {
        int num = points.Length;
        int num2 = num - 1;
        List<double[]> list = new List<double[]>(points);
        SplineHelper.SplineInterpolator interpolator = new SplineHelper.SplineInterpolator();
        interpolator.awbg(points);
        int num3 = num2;
        for (int i = num - 1 - 1; i > -1; i--)
        {
            double num4 = (points[i + 1][0] - points[i][0]) / 11.0;
            double num5 = points[i + 1][0];
            for (int j = 0; j < 10; j++)
            {
                num5 -= num4;
                double num6 = interpolator.awbh(num5, i);
                // Spans are handled from last to first, and each smaller X is inserted at the same
                // index, so the list stays in ascending X. For a span from X 0 to 11, points at 1
                // through 10 land between the two originals.
                list.Insert(num3, new double[]
                {
                    num5,
                    num6,
                    points[0][2]
                });
            }
            num3--;
        }
        newDiPoints = list.ToArray();
        return true;
    }

    private void Initialize(List<Cad3DPoint> diControlPoints, SplineHelper.SplineFlags p, Cad3DPoint diStartTangent, Cad3DPoint diEndTangent)
    {
        this.kind = SplineCurve2.SplineKind.FitPoints;
        this.fitPoints = SplineCurve2.ToCoordinates(diControlPoints);
        this.flags = p;
        // The tangents are stored as [x, y, z] arrays and later passed to SplineSolver.Fit.
        this.startTangent = SplineCurve2.ToCoordinates(diStartTangent);
        this.endTangent = SplineCurve2.ToCoordinates(diEndTangent);
        if (this.fitPoints.Length < 2)
        {
            throw new CadException(ResourceStrings2.GetString(-923311090), new ArgumentException(ResourceStrings2.GetString(-923310611)));
        }
    }

    private void Initialize(List<Cad3DPoint> diControlPoints, List<double> knots)
    {
        this.kind = SplineCurve2.SplineKind.ControlPoints;
        this.controlPoints = SplineCurve2.ToCoordinates(diControlPoints);
        this.knots = knots.ToArray();
    }

    private bool ComputeFitPoints()
    {
        // Requires the knot count to be the control point count plus 4. num is then the number of
        // fit points, which is the control count minus 2. With 4 control points and 8 knots, num
        // is 2 and the fit points are working control points 0 and 3.
        int num = this.knots.Length - 6;
        if (num != this.controlPoints.Length - 2)
        {
            return false;
        }
        // Works on copies, so the stored knots and control points stay as they are; only fitPoints
        // is replaced.
        List<double> list = new List<double>(this.knots);
        List<double[]> list2 = new List<double[]>(this.controlPoints);
        this.InsertKnots(ref list, ref list2);
        List<double[]> list3 = new List<double[]>();
        for (int i = 0; i < num; i++)
        {
            list3.Add(list2[i * 3]);
        }
        this.fitPoints = list3.ToArray();
        return true;
    }

    private void InsertKnots(ref List<double> knots, ref List<double[]> controlPoints)
    {
        List<Point3D> oldControlPoints = new List<Point3D>(SplineCurve2.ToPoints(controlPoints.ToArray()));
        // The target count comes from the stored knot array, while the loop bounds and index read
        // the working lists, whose counts are read again on each pass. With 5 control points and 9
        // knots, num is 4 and num2 is 3, so one pass calls awba twice with knots[4].
        int num = (this.knots.Length - 6 - 1) * 2;
        int num2 = knots.Count - 2 * (knots.Count - oldControlPoints.Count - 1);
        for (int i = 0; i < num - num2; i++)
        {
            int num3 = knots.Count - oldControlPoints.Count - 1 + 1 + i * 3;
            SplineHelper.awba(knots[num3], knots, oldControlPoints);
            SplineHelper.awba(knots[num3], knots, oldControlPoints);
        }
        // The working control points are replaced by whatever the Point3D list holds after the
        // awba calls.
        controlPoints.Clear();
        controlPoints.AddRange(SplineCurve2.ToCoordinates(oldControlPoints));
    }

    private bool ComputeControlPoints()
    {
        double[][] array = this.fitPoints;
        bool negativedx = false;
        double sin = 0.0;
        double cos = 0.0;
        SplineCurve2.CollapseCollinear(ref array);
        double[][] array2;
        double[] array4;
        if (array.Length == 2)
        {
            SplineCurve2.BuildLineSpline(array, out array2, out array4);
            this.fitPoints = array;
            this.controlPoints = array2;
            this.knots = array4;
            return true;
        }
        if (array.Length == 3)
        {
            // negativedx records whether a rotation was applied, so it can be undone after
            // fitting.
            negativedx = SplineCurve2.TryGetRotation(array, out sin, out cos);
            if (negativedx)
            {
                SplineCurve2.RotatePoints(sin, cos, false, ref array);
            }
            double[][] array5;
            if (!SplineCurve2.Densify(array, out array5))
            {
                return false;
            }
            // From here on, array holds the densified points, and for three input points these
            // become the stored fit points.
            array = array5;
        }
        double[] array7;
        double scale;
        // The scale from Parameterize is applied to the knots by Scale after the fit.
        SplineHelper.ParameterizationUtils.Parameterize(array, this.flags, out array7, out scale);
        SplineHelper.SplineSolver.Fit(array, 3, this.startTangent, this.endTangent, array7, this.flags, out array2, out array4);
        if (negativedx)
        {
            // Undoes the rotation on both the fit points and the control points; the knots are not
            // rotated.
            SplineCurve2.RotatePoints(sin, cos, true, ref array);
            SplineCurve2.RotatePoints(sin, cos, true, ref array2);
        }
        SplineHelper.ParameterizationUtils.Scale(array4, scale);
        this.fitPoints = array;
        this.controlPoints = array2;
        this.knots = array4;
        return true;
    }

    /// <summary>
    /// Records which form the constructor received; TryBuildCurve computes the other one.
    /// </summary>
    private enum SplineKind
    {
        ControlPoints,
        FitPoints
    }
}
