/*
 * Evaluates curve geometry and flattens curves into point lists: 3×3 determinants, plane
 * coefficients, points on an ellipse, Bernstein weights, and piecewise Bézier sampling of
 * quadratic, cubic-degree and quartic knot-based splines and of two-radius elliptical arcs. The
 * three spline tessellators follow one pattern. They convert control points and knots into a flat
 * array of Bézier control points, mark the segments that cannot be built in a BitSet, and then
 * evaluate each valid segment at 65 evenly spaced parameters. TessellateArc derives the ellipse
 * centre and angles from the endpoints, uses AngleBetween for the angles, and samples the curve
 * through GetEllipsePoint. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using ZenviNor.Primitives;

internal static class CurveGeometry
{
   /// <summary>
   /// Computes the 3×3 determinant by the rule of Sarrus, taking the three arrays as rows and using
   /// only their first three elements. Each array shorter than three elements raises the same
   /// ArgumentException.
   /// </summary>
   internal static float Determinant(float[] first, float[] second, float[] third)
   {
      if (second.Length < 3)
      {
         throw new System.ArgumentException(ResourceStrings2.GetString(-923392407));
      }

      if (first.Length < 3)
      {
         throw new System.ArgumentException(ResourceStrings2.GetString(-923392407));
      }

      if (third.Length < 3)
      {
         throw new System.ArgumentException(ResourceStrings2.GetString(-923392407));
      }

      // Example: rows (1,0,0), (0,1,0), (0,0,1) leave only the first product, so the result is 1.
      // Swapping any two rows flips the sign.
      return first[0] * second[1] * third[2] + first[1] * second[2] * third[0] + first[2] * second[0] * third[1] - first[2] * second[1] * third[0] - first[1] * second[0] * third[2] - first[0] * second[2] * third[1];
   }

   /// <summary>
   /// Builds plane coefficients [a, b, c, d] for ax + by + cz + d = 0. The normal is the vector
   /// from start to end, and the plane passes through point. The normal is not normalised, so its
   /// length scales all four values.
   /// </summary>
   internal static float[] PlaneFromNormal(float[] start, float[] end, float[] point)
   {
      if (end.Length < 3)
      {
         throw new System.ArgumentException(ResourceStrings2.GetString(-923392407));
      }

      if (start.Length < 3)
      {
         throw new System.ArgumentException(ResourceStrings2.GetString(-923392407));
      }

      if (point.Length < 3)
      {
         throw new System.ArgumentException(ResourceStrings2.GetString(-923392407));
      }

      float[] plane = new float[4];
      plane[0] = end[0] - start[0];
      plane[1] = end[1] - start[1];
      plane[2] = end[2] - start[2];
      // d is minus the dot product of the normal with point, which makes point satisfy the
      // equation. Example: start (0,0,0), end (0,0,1), point (5,5,2) gives (0,0,1,-2), which is
      // the plane z = 2.
      plane[3] = -(point[0] * plane[0] + point[1] * plane[1] + point[2] * plane[2]);
      return plane;
   }

   /// <summary>
   /// Returns [a, b, c, d] for the plane through three points, with each coefficient computed as a
   /// determinant in which one coordinate column is replaced by ones. Collinear or coincident
   /// points give all four values as zero.
   /// </summary>
   internal static float[] PlaneFromPoints(float[] first, float[] second, float[] third)
   {
      if (second.Length < 3)
      {
         throw new System.ArgumentException(ResourceStrings2.GetString(-923392407));
      }

      if (first.Length < 3)
      {
         throw new System.ArgumentException(ResourceStrings2.GetString(-923392407));
      }

      if (third.Length < 3)
      {
         throw new System.ArgumentException(ResourceStrings2.GetString(-923392407));
      }

      float[] plane = new float[4];
      // Each array holds one coordinate of all three points. Passing them as rows to Determinant
      // gives the same value as using them as columns, because transposing a matrix keeps its
      // determinant.
      float[] xs = new float[] { first[0], second[0], third[0] };
      float[] ys = new float[] { first[1], second[1], third[1] };
      float[] zs = new float[] { first[2], second[2], third[2] };
      float[] ones = new float[] { 1f, 1f, 1f };
      plane[0] = Determinant(ones, ys, zs);
      plane[1] = Determinant(xs, ones, zs);
      plane[2] = Determinant(xs, ys, ones);
      // Example: points (1,0,0), (0,1,0), (0,0,1) give a = b = c = 1 and d = -det(identity) = -1,
      // which is x + y + z - 1 = 0.
      plane[3] = -Determinant(xs, ys, zs);
      return plane;
   }

   /// <summary>
   /// Returns a homogeneous point on an ellipse spanned by majorAxis and normal × majorAxis. angle
   /// and rotation are in degrees. The axes are used as given, so they should be unit vectors for
   /// the radii to hold. The result then goes through gjmq twice: first with
   /// Matrix4.RotationZ(rotation), then with Matrix4.Scaling built from the centre's coordinates.
   /// </summary>
   internal static ZenviNor.Primitives.Point3D GetEllipsePoint(float majorRadius, float minorRadius, Point3D center, Point3D majorAxis, Point3D normal, float angle, float rotation)
   {
      Point3D point = new Point3D();
      // The minor axis lies in the plane perpendicular to normal, so the ellipse turns in the
      // right-handed sense about normal.
      Point3D minorAxis = Point3D.CrossProduct(normal, majorAxis);
      // Example: at angle 0 the point is majorRadius·majorAxis. At angle 90 it is
      // minorRadius·minorAxis, apart from float rounding of cos(π/2).
      point.X = (float) (majorRadius * System.Math.Cos(angle * System.Math.PI / 180.0) * majorAxis.X + minorRadius * System.Math.Sin(angle * System.Math.PI / 180.0) * minorAxis.X);
      point.Y = (float) (majorRadius * System.Math.Cos(angle * System.Math.PI / 180.0) * majorAxis.Y + minorRadius * System.Math.Sin(angle * System.Math.PI / 180.0) * minorAxis.Y);
      point.Z = (float) (majorRadius * System.Math.Cos(angle * System.Math.PI / 180.0) * majorAxis.Z + minorRadius * System.Math.Sin(angle * System.Math.PI / 180.0) * minorAxis.Z);
      point.W = 1;
      // The order matters: the rotation matrix is applied before the one built from the centre.
      point.gjmq(Matrix4.RotationZ(rotation));
      point.gjmq(Matrix4.Scaling(center.X, center.Y, center.Z));
      return point;
   }

   /// <summary>
   /// Returns value! as a double by repeated multiplication. It returns 1 for 0 and 1, because the
   /// loop then multiplies only by 1 or not at all. Above 170 the product exceeds double range and
   /// becomes positive infinity.
   /// </summary>
   internal static double Factorial(uint value)
   {
      double result = 1;
      for (uint factor = 1; factor <= value; ++factor)
      {
         result *= factor;
      }

      return result;
   }

   /// <summary>
   /// Returns the Bernstein basis value C(degree, index) · t^index · (1 - t)^(degree - index) for t
   /// = parameter. index is expected to be at most degree, because the subtraction is done in
   /// unsigned arithmetic.
   /// </summary>
   internal static double Bernstein(uint index, uint degree, double parameter)
   {
      double degreeFactorial = Factorial(degree);
      double ratio = degreeFactorial / Factorial(index);
      // Example: degree 2, index 1, t = 0.5 gives (2 / 1 / 1) · 0.5 · 0.5 = 0.5. The binomial
      // coefficient comes from three factorials, so it turns into infinity or NaN once degree
      // passes 170.
      double value = ratio / Factorial(degree - index) * System.Math.Pow(parameter, index) * System.Math.Pow(1d - parameter, degree - index);
      return value;
   }

   /// <summary>
   /// Turns a knot-based curve into a list of Bézier control-point arrays. A linear curve becomes
   /// two-point segments between consecutive control points. Higher degrees are split by
   /// CurveGeometry2.ComputeBezierSegments, and each non-degenerate piece is passed to
   /// CurveGeometry2.SampleBezierPatches, whose arrays are appended in order.
   /// </summary>
   internal static Point3D[][] SplitIntoBezierSegments(double[] knots, Point3D[] controlPoints, double startParameter, double endParameter, int degree)
   {
      int j;
      List<Point3D[]> segments = new List<Point3D[]>();
      // With degree 1 the knots are not consulted. n control points give n - 1 segments, and an
      // empty or single-point input gives an empty array.
      if (degree == 1)
      {
         List<Point3D[]> lines = new List<Point3D[]>();
         for (j = 0; j < controlPoints.Length - 1; ++j)
         {
            lines.Add(new Point3D[] { controlPoints[j], controlPoints[j + 1] });
         }

         return lines.ToArray();
      }

      // Empty control points return an empty array before the knots reach the splitter.
      if (controlPoints.Length == 0)
      {
         return segments.ToArray();
      }

      foreach (Point3D[] segment in CurveGeometry2.ComputeBezierSegments(knots, controlPoints))
      {
         bool degenerate = true;
         for (j = 0; j < segment.Length - 1; ++j)
         {
            // The differences are compared against Double.Epsilon, so in effect only exactly equal
            // neighbouring points count as coincident. One differing coordinate anywhere marks the
            // segment as usable.
            if (!(System.Math.Abs(segment[j].X - segment[j + 1].X) < System.Double.Epsilon) || !(System.Math.Abs(segment[j].Y - segment[j + 1].Y) < System.Double.Epsilon) || !(System.Math.Abs(segment[j].Z - segment[j + 1].Z) < System.Double.Epsilon))
            {
               degenerate = false;
               break;
            }
         }

         // Segments whose control points all coincide are dropped, and so are single-point
         // segments, because the loop never runs for them and the flag stays true.
         if (!degenerate)
         {
            segments.AddRange((IEnumerable<Point3D[]>)CurveGeometry2.SampleBezierPatches(segment));
         }
      }

      return segments.ToArray();
   }

   /// <summary>
   /// Flattens a quadratic knot-based spline with count control points into sampled points. It
   /// returns false for count ≤ 2, for a weights array shorter than count, or for any exception
   /// such as a knots array that is too short. Indices reach knots[count + 1], so knots needs at
   /// least count + 2 entries. A null weights array means unweighted. Otherwise each control point
   /// is multiplied by its weight.
   /// </summary>
   internal static bool TessellateQuadraticSpline(int count, float[] knots, float[] weights, Point3D[] controlPoints, out Point3D[] points)
   {
      int j;
      List<Point3D> result = new List<Point3D>();
      // points is set to an empty array first, so every false return leaves callers an empty array
      // rather than null.
      points = result.ToArray();
      try
      {
         if (count <= 2)
         {
            return false;
         }

         if (weights != null && weights.Length < count)
         {
            return false;
         }

         // Example: count = 4 gives 2 segments and 7 slots. After trimming, 5 Bézier points
         // remain: segment p uses trimmed indices 2p, 2p + 1 and 2p + 2, so neighbouring segments
         // share their joining point.
         int segmentCount = count - 2;
         int bezierCount = segmentCount * 2 + 3;
         int innerCount = bezierCount - 2;
         int p;
         Point3D[] bezier = new Point3D[bezierCount];
         // One bit per segment, all set at first. A bit is cleared when a knot span needed for
         // that segment is zero.
         BitSet validSegments = new BitSet(segmentCount);
         validSegments.SetAll();
         float span;
         if (weights == null)
         {
            bezier[0] = controlPoints[0];
            bezier[bezierCount - 1] = controlPoints[count - 1];
         }
         else
         {
            bezier[0] = controlPoints[0] * weights[0];
            bezier[bezierCount - 1] = controlPoints[count - 1] * weights[count - 1];
         }

         // Even slots j·2 + 2 hold the inner control points unchanged, apart from weighting. Odd
         // slots j·2 + 1 hold the on-curve junction between segments, interpolated along the
         // control leg at a ratio taken from the knots.
         for (j = 0; j < segmentCount; ++j)
         {
            if (weights == null)
            {
               bezier[j * 2 + 2] = controlPoints[j + 1];
            }
            else
            {
               bezier[j * 2 + 2] = controlPoints[j + 1] * weights[j + 1];
            }

            // Example: uniform knots 0, 1, 2, 3, … at j = 0 give span 2 and ratio 0.5, so the
            // junction is the midpoint of P0 and P1.
            span = knots[j + 3] - knots[j + 1];
            if (System.Math.Abs(span) > System.Single.Epsilon)
            {
               float ratio = (knots[j + 2] - knots[j + 1]) / span;
               if (weights == null)
               {
                  bezier[j * 2 + 1] = (controlPoints[j + 1] - controlPoints[j]) * ratio + controlPoints[j];
               }
               else
               {
                  // Both weights share a denominator that blends weights[j] and weights[j + 1] by
                  // knot distance, so the two weighted points are rescaled before interpolation.
                  float firstWeight = weights[j] / ((knots[j + 3] - knots[j + 2]) * weights[j] / span + (knots[j + 2] - knots[j + 1]) * weights[j + 1] / span);
                  float secondWeight = weights[j + 1] / ((knots[j + 3] - knots[j + 2]) * weights[j] / span + (knots[j + 2] - knots[j + 1]) * weights[j + 1] / span);
                  bezier[j * 2 + 1] = (controlPoints[j + 1] * secondWeight - controlPoints[j] * firstWeight) * ratio + controlPoints[j] * firstWeight;
               }
            }
            else
            {
               // A zero span means the junction point cannot be computed. That point ends segment
               // j - 1 and starts segment j, so both bits are cleared.
               validSegments.ClearBit(j);
               if (0 < j)
               {
                  validSegments.ClearBit(j - 1);
               }
            }
         }

         // The last junction, between the final two control points, follows the same rule and
         // closes the last segment at slot innerCount.
         span = knots[segmentCount + 3] - knots[segmentCount + 1];
         if (System.Math.Abs(span) > System.Single.Epsilon)
         {
            float ratio = (knots[segmentCount + 2] - knots[segmentCount + 1]) / span;
            if (weights == null)
            {
               bezier[innerCount] = (controlPoints[count - 1] - controlPoints[count - 2]) * ratio + controlPoints[count - 2];
            }
            else
            {
               float firstWeight = weights[count - 2] / ((knots[segmentCount + 3] - knots[segmentCount + 2]) * weights[count - 2] / span + (knots[segmentCount + 2] - knots[segmentCount + 1]) * weights[count - 1] / span);
               float secondWeight = weights[count - 1] / ((knots[segmentCount + 3] - knots[segmentCount + 2]) * weights[count - 2] / span + (knots[segmentCount + 2] - knots[segmentCount + 1]) * weights[count - 1] / span);
               bezier[innerCount] = (controlPoints[count - 1] * secondWeight - controlPoints[count - 2] * firstWeight) * ratio + controlPoints[count - 2] * firstWeight;
            }
         }
         else
         {
            validSegments.ClearBit(segmentCount - 1);
         }

         // Copying slots 1 through innerCount drops the outer two slots, so the first remaining
         // point is the first junction.
         Point3D[] trimmed = new Point3D[innerCount];
         System.Array.Copy(bezier, 1, trimmed, 0, innerCount);
         bezier = trimmed;
         // Each valid segment is evaluated at t = 0, 1/64, …, 1, which gives 65 points. Shared end
         // points appear twice in the output where segments meet.
         int steps = 64;
         for (p = 0; p < innerCount / 2; ++p)
         {
            if (validSegments.GetBit(p))
            {
               Point3D linear = bezier[p * 2 + 1] - bezier[p * 2];
               // The quadratic Bézier b0 + 2t(b1 - b0) + t²(b0 - 2b1 + b2) is rewritten in Horner
               // form with these two difference vectors. At t = 1 it gives b2.
               Point3D quadratic = bezier[p * 2 + 2] - bezier[p * 2 + 1] * 2 + bezier[p * 2];
               for (int step = 0; step <= steps; ++step)
               {
                  float t = (float)step / (float)steps;
                  Point3D point = (quadratic * t + linear * 2) * t + bezier[p * 2];
                  result.Add(point);
               }
            }
         }

         points = result.ToArray();
         return true;
      }
      catch (System.Exception)
      {
         // Any exception, such as an index past the end of knots or controlPoints, turns into
         // false with points left empty.
         return false;
      }
   }

   /// <summary>
   /// Flattens a knot-based spline of count control points into cubic Bézier segments. It returns
   /// false for count ≤ 3, for a weights array shorter than count, or on any exception. Knots up to
   /// index count + 2 are read. Each segment needs four Bézier points. Inner points are placed at
   /// knot-ratio positions along each control leg, and the joints are interpolated between
   /// neighbouring inner points.
   /// </summary>
   internal static bool TescyvoRaubicSpline(int count, float[] knots, float[] weights, Point3D[] controlPoints, out Point3D[] points)
   {
      int j;
      List<Point3D> result = new List<Point3D>();
      points = result.ToArray();
      if (count <= 3)
      {
         return false;
      }

      if (weights != null && weights.Length < count)
      {
         return false;
      }

      try
      {
         // Example: count = 5 gives 2 segments, 9 slots and 7 kept points. Segment q uses trimmed
         // indices 3q to 3q + 3, and consecutive segments share 3q + 3.
         int segmentCount = count - 3;
         int bezierCount = segmentCount * 3 + 3;
         int innerCount = bezierCount - 2;
         int q;
         Point3D[] bezier = new Point3D[bezierCount];
         // Slot 0 is a point on the leg from P0 to P1. It is needed as the left neighbour when the
         // first joint is built. Example: uniform knots 0, 1, 2, … give span 3 and ratio 1/3,
         // which is P0/3 + 2·P1/3.
         float span = knots[4] - knots[1];
         BitSet validSegments = new BitSet(segmentCount);
         validSegments.SetAll();
         float weightSum;
         if (System.Math.Abs(span) > System.Single.Epsilon)
         {
            float ratio = (knots[4] - knots[3]) / span;
            if (weights == null)
            {
               bezier[0] = controlPoints[0] * ratio + controlPoints[1] * (1f - ratio);
            }
            else
            {
               weightSum = (knots[4] - knots[3]) * weights[0] / span + (knots[3] - knots[1]) * weights[1] / span;
               float firstWeight = weights[0] / weightSum;
               float secondWeight = weights[1] / weightSum;
               bezier[0] = controlPoints[0] * ratio * firstWeight + controlPoints[1] * (1f - ratio) * secondWeight;
            }
         }

         // Each pass fills two inner points at slots j·3 + 2 and j·3 + 3 on the leg from P(j+1) to
         // P(j+2), and then the joint at j·3 + 1 between slots j·3 and j·3 + 2.
         for (j = 0; j < segmentCount; ++j)
         {
            span = knots[j + 5] - knots[j + 2];
            if (System.Math.Abs(span) > System.Single.Epsilon)
            {
               // With uniform knots this ratio is 2/3 and the next one is 1/3, so the leg is cut
               // into thirds.
               float ratio = (knots[j + 5] - knots[j + 3]) / span;
               if (weights == null)
               {
                  bezier[j * 3 + 2] = controlPoints[j + 1] * ratio + controlPoints[j + 2] * (1f - ratio);
               }
               else
               {
                  weightSum = (knots[j + 5] - knots[j + 3]) * weights[j + 1] / span + (knots[j + 3] - knots[j + 2]) * weights[j + 2] / span;
                  float firstWeight = weights[j + 1] / weightSum;
                  float secondWeight = weights[j + 2] / weightSum;
                  bezier[j * 3 + 2] = controlPoints[j + 1] * firstWeight * ratio + controlPoints[j + 2] * secondWeight * (1f - ratio);
               }

               ratio = (knots[j + 5] - knots[j + 4]) / span;
               if (weights == null)
               {
                  bezier[j * 3 + 3] = controlPoints[j + 1] * ratio + controlPoints[j + 2] * (1f - ratio);
               }
               else
               {
                  weightSum = (knots[j + 5] - knots[j + 4]) * weights[j + 1] / span + (knots[j + 4] - knots[j + 2]) * weights[j + 2] / span;
                  float firstWeight = weights[j + 1] / weightSum;
                  float secondWeight = weights[j + 2] / weightSum;
                  bezier[j * 3 + 3] = controlPoints[j + 1] * firstWeight * ratio + controlPoints[j + 2] * secondWeight * (1f - ratio);
               }

               // With uniform knots, span 2 and ratio 1/2 put the joint midway between the
               // previous inner point and this one. This gives P0/6 + 2·P1/3 + P2/6 for the first
               // joint.
               span = knots[j + 4] - knots[j + 2];
               if (System.Math.Abs(span) < System.Single.Epsilon)
               {
                  validSegments.ClearBit(j);
               }
               else
               {
                  ratio = (knots[j + 3] - knots[j + 2]) / span;
                  bezier[j * 3 + 1] = bezier[j * 3 + 2] * ratio + bezier[j * 3] * (1f - ratio);
               }
            }
            else
            {
               validSegments.ClearBit(j);
            }

            // A missing joint also ends the previous segment, so its bit is cleared as well.
            if (!validSegments.GetBit(j) && 0 < j)
            {
               validSegments.ClearBit(j - 1);
            }
         }

         // The last pass computes the final inner point on the leg from the last two control
         // points, and then the closing joint at slot innerCount, which is the last point kept
         // after the trim.
         span = knots[segmentCount + 5] - knots[segmentCount + 2];
         if (System.Math.Abs(span) > System.Single.Epsilon)
         {
            float ratio = (knots[segmentCount + 5] - knots[segmentCount + 3]) / span;
            if (weights == null)
            {
               bezier[bezierCount - 1] = controlPoints[count - 2] * ratio + controlPoints[count - 1] * (1f - ratio);
            }
            else
            {
               weightSum = (knots[segmentCount + 5] - knots[segmentCount + 3]) * weights[count - 2] / span + (knots[segmentCount + 3] - knots[segmentCount + 2]) * weights[count - 1] / span;
               float firstWeight = weights[count - 2] / weightSum;
               float secondWeight = weights[count - 1] / weightSum;
               bezier[bezierCount - 1] = controlPoints[count - 2] * firstWeight * ratio + controlPoints[count - 1] * secondWeight * (1f - ratio);
            }

            span = knots[segmentCount + 4] - knots[segmentCount + 2];
            if (System.Math.Abs(span) < System.Single.Epsilon)
            {
               validSegments.ClearBit(segmentCount - 1);
            }
            else
            {
               ratio = (knots[segmentCount + 3] - knots[segmentCount + 2]) / span;
               bezier[innerCount] = bezier[innerCount + 1] * ratio + bezier[innerCount - 1] * (1f - ratio);
            }
         }
         else
         {
            validSegments.ClearBit(segmentCount - 1);
         }

         // Dropping slot 0 and the final slot leaves exactly 3·segmentCount + 1 points, so
         // innerCount / 3 equals segmentCount.
         Point3D[] trimmed = new Point3D[innerCount];
         System.Array.Copy(bezier, 1, trimmed, 0, innerCount);
         bezier = trimmed;
         for (q = 0; q < innerCount / 3; ++q)
         {
            if (validSegments.GetBit(q))
            {
               // These are the power-basis coefficients of the cubic Bézier: t³ uses b3 - 3b2 +
               // 3b1 - b0, t² uses 3·(b0 - 2b1 + b2), and t uses 3·(b1 - b0).
               Point3D cubic = bezier[q * 3 + 3] - bezier[q * 3] - (bezier[q * 3 + 2] - bezier[q * 3 + 1]) * 3f;
               Point3D linear = bezier[q * 3 + 1] - bezier[q * 3];
               Point3D quadratic = bezier[q * 3 + 2] - bezier[q * 3 + 1] * 2f + bezier[q * 3];
               // Like the quadratic version, each valid segment contributes 65 samples, and joints
               // between valid segments appear twice.
               for (int step = 0; step <= 64; ++step)
               {
                  float t = (float)step / (float) 64;
                  Point3D point = (cubic * t * t + (quadratic * t + linear) * 3) * t + bezier[q * 3];
                  result.Add(point);
               }
            }
         }

         points = result.ToArray();
         return true;
      }
      catch (System.Exception)
      {
         return false;
      }
   }

   /// <summary>
   /// Flattens a quartic knot-based spline of count control points into quartic Bézier segments,
   /// each sampled at 65 points. It returns false for count ≤ 4, for a weights array shorter than
   /// count, or on any exception. Knots up to index count + 3 are read. Segment j uses untrimmed
   /// slots 4j to 4j + 4, and the trimmed array keeps 4·segmentCount + 1 points.
   /// </summary>
   internal static bool TessellateQuarticSpline(int count, float[] knots, float[] weights, Point3D[] controlPoints, out Point3D[] points)
   {
      int j;
      List<Point3D> result = new List<Point3D>();
      points = result.ToArray();
      if (4 >= count)
      {
         return false;
      }

      if (weights != null && weights.Length < count)
      {
         return false;
      }

      try
      {
         // rightPoint, firstGap and secondGap keep their values from the last loop pass, and the
         // closing point after the loop depends on them. So the loop must run before the end step.
         Point3D rightPoint = null;
         // Example: count = 6 gives 2 segments, 11 slots and 9 kept points. Segment s uses trimmed
         // indices 4s to 4s + 4.
         int segmentCount = count - 4;
         int bezierCount = segmentCount * 4 + 3;
         float firstGap = 0f;
         float secondGap = 0f;
         Point3D[] bezier = new Point3D[bezierCount];
         BitSet validSegments = new BitSet(segmentCount);
         validSegments.SetAll();
         float spanA, spanB, spanC;
         float ratioA, ratioB, ratioC;
         // The first point is built by two nested blends: two points on the first two control
         // legs, mixed again by ratioC over the shared knot span.
         spanA = knots[5] - knots[1];
         spanB = knots[6] - knots[2];
         spanC = knots[5] - knots[2];
         if (System.Math.Abs(spanC) > System.Single.Epsilon)
         {
            firstGap = knots[5] - knots[4];
            secondGap = knots[4] - knots[2];
            ratioA = firstGap / spanA;
            ratioB = secondGap / spanB;
            ratioC = firstGap / spanC;
            if (weights == null)
            {
               bezier[0] = (controlPoints[0] * ratioA + controlPoints[1] * (1f - ratioA)) * ratioC + (controlPoints[2] * ratioB + controlPoints[1] * (1f - ratioB)) * (1f - ratioC);
            }
            else
            {
               float firstSum = (knots[5] - knots[4]) * weights[0] / spanA + (knots[4] - knots[1]) * weights[1] / spanA;
               float startWeight = weights[0] / firstSum;
               float nextWeight = weights[1] / firstSum;
               float secondSum = (knots[6] - knots[4]) * weights[1] / spanB + (knots[4] - knots[2]) * weights[2] / spanB;
               float middleWeight = weights[1] / secondSum;
               float lastWeight = weights[2] / secondSum;
               bezier[0] = (controlPoints[0] * startWeight * ratioA + controlPoints[1] * nextWeight * (1f - ratioA)) * ratioC + (controlPoints[2] * lastWeight * ratioB + controlPoints[1] * middleWeight * (1f - ratioB)) * (1f - ratioC);
            }
         }

         // Each pass builds a point on the leg from P(j+1) to P(j+2) and a point on the leg from
         // P(j+2) to P(j+3) from knot ratios. It blends them into the three inner Bézier points at
         // slots j·4 + 2, j·4 + 3 and j·4 + 4, and then places the joint at j·4 + 1.
         for (j = 0; j < segmentCount; ++j)
         {
            spanA = knots[j + 6] - knots[j + 2];
            spanB = knots[j + 7] - knots[j + 3];
            spanC = knots[j + 6] - knots[j + 3];
            if (System.Math.Abs(spanC) < System.Single.Epsilon)
            {
               validSegments.ClearBit(j);
            }
            else
            {
               firstGap = knots[j + 4] - knots[j + 3];
               secondGap = knots[j + 6] - knots[j + 4];
               float middleGap = knots[j + 5] - knots[j + 3];
               ratioA = secondGap / spanA;
               ratioB = firstGap / spanB;
               ratioC = firstGap / spanC;
               float ratioD = middleGap / spanB;
               Point3D leftPoint;
               if (weights == null)
               {
                  leftPoint = controlPoints[j + 1] * ratioA + controlPoints[j + 2] * (1f - ratioA);
               }
               else
               {
                  float sum = (knots[j + 6] - knots[j + 4]) * weights[j + 1] / spanA + (knots[j + 4] - knots[j + 2]) * weights[j + 2] / spanA;
                  float firstWeight = weights[j + 1] / sum;
                  float secondWeight = weights[j + 2] / sum;
                  leftPoint = controlPoints[j + 1] * firstWeight * ratioA + controlPoints[j + 2] * secondWeight * (1f - ratioA);
               }

               if (weights == null)
               {
                  rightPoint = controlPoints[j + 3] * ratioD + controlPoints[j + 2] * (1f - ratioD);
               }
               else
               {
                  float sum = (knots[j + 7] - knots[j + 5]) * weights[j + 2] / spanB + (knots[j + 5] - knots[j + 3]) * weights[j + 3] / spanB;
                  float firstWeight = weights[j + 2] / sum;
                  float secondWeight = weights[j + 3] / sum;
                  rightPoint = controlPoints[j + 3] * secondWeight * ratioD + controlPoints[j + 2] * firstWeight * (1f - ratioD);
               }

               if (weights == null)
               {
                  bezier[j * 4 + 2] = leftPoint * (1f - ratioC) + (controlPoints[j + 3] * ratioB + controlPoints[j + 2] * (1f - ratioB)) * ratioC;
               }
               else
               {
                  float sum = (knots[j + 7] - knots[j + 4]) * weights[j + 2] / spanB + (knots[j + 4] - knots[j + 3]) * weights[j + 3] / spanB;
                  float firstWeight = weights[j + 2] / sum;
                  float secondWeight = weights[j + 3] / sum;
                  bezier[j * 4 + 2] = leftPoint * (1f - ratioC) + (controlPoints[j + 3] * secondWeight * ratioB + controlPoints[j + 2] * firstWeight * (1f - ratioB)) * ratioC;
               }

               // firstGap and ratioB are reassigned here and used for the middle point. The
               // firstGap value left after the last pass is also reused by the closing step after
               // the loop.
               firstGap = knots[j + 5] - knots[j + 4];
               ratioB = firstGap / spanC;
               ratioA = (knots[j + 5] - knots[j + 2]) / spanA;
               // The three factors 1 - ratioB - ratioC, ratioC and ratioB add up to 1, so the
               // middle point is an affine mix of the two leg points and P(j+2).
               bezier[j * 4 + 3] = leftPoint * (1f - ratioB - ratioC) + rightPoint * ratioC + controlPoints[j + 2] * ratioB;
               ratioC = middleGap / spanC;
               if (weights == null)
               {
                  bezier[j * 4 + 4] = (controlPoints[j + 1] * (1f - ratioA) + controlPoints[j + 2] * ratioA) * (1f - ratioC) + rightPoint * ratioC;
               }
               else
               {
                  float sum = (knots[j + 6] - knots[j + 5]) * weights[j + 1] / spanA + (knots[j + 5] - knots[j + 2]) * weights[j + 2] / spanA;
                  float firstWeight = weights[j + 1] / sum;
                  float secondWeight = weights[j + 2] / sum;
                  bezier[j * 4 + 4] = (controlPoints[j + 1] * firstWeight * (1f - ratioA) + controlPoints[j + 2] * secondWeight * ratioA) * (1f - ratioC) + rightPoint * ratioC;
               }

               // The joint lies between the previous segment's last inner point and this segment's
               // first inner point, at the ratio firstGap / middleGap. A zero middleGap means it
               // cannot be built, so the segment is invalid.
               if (System.Math.Abs(middleGap) > System.Single.Epsilon)
               {
                  ratioA = firstGap / middleGap;
                  bezier[j * 4 + 1] = bezier[j * 4] * ratioA + bezier[j * 4 + 2] * (1f - ratioA);
               }
               else
               {
                  validSegments.ClearBit(j);
               }
            }

            // A missing joint also ends the previous segment, so that bit is cleared too.
            if (!validSegments.GetBit(j) && 0 < j)
            {
               validSegments.ClearBit(j - 1);
            }
         }

         // The closing point uses rightPoint and firstGap from the last loop pass, and secondGap
         // from that pass when it places the final joint at slot innerCount.
         spanB = knots[segmentCount + 7] - knots[segmentCount + 3];
         spanC = knots[segmentCount + 6] - knots[segmentCount + 3];
         int innerCount = bezierCount - 2;
         if (System.Math.Abs(spanC) > System.Single.Epsilon)
         {
            ratioB = firstGap / spanB;
            ratioC = firstGap / spanC;
            if (weights == null)
            {
               bezier[bezierCount - 1] = rightPoint * (1f - ratioC) + (controlPoints[count - 1] * ratioB + controlPoints[count - 2] * (1f - ratioB)) * ratioC;
            }
            else
            {
               float sum = (knots[segmentCount + 7] - knots[segmentCount + 4]) * weights[count - 2] / spanB + (knots[segmentCount + 4] - knots[segmentCount + 3]) * weights[count - 1] / spanB;
               float firstWeight = weights[count - 2] / sum;
               float secondWeight = weights[count - 1] / sum;
               bezier[bezierCount - 1] = rightPoint * (1f - ratioC) + (controlPoints[count - 1] * secondWeight * ratioB + controlPoints[count - 2] * firstWeight * (1f - ratioB)) * ratioC;
            }

            // The final joint at innerCount, the last point kept, is interpolated between its
            // neighbours by firstGap / secondGap.
            if (System.Math.Abs(secondGap) > System.Single.Epsilon)
            {
               ratioB = firstGap / secondGap;
               bezier[innerCount] = bezier[innerCount - 1] * (1f - ratioB) + bezier[innerCount + 1] * ratioB;
            }
            else
            {
               validSegments.ClearBit(segmentCount - 1);
            }
         }
         else
         {
            validSegments.ClearBit(segmentCount - 1);
         }

         // The trim drops slot 0 and the last slot, so the Bézier points run from the first joint
         // to the final joint.
         Point3D[] trimmed = new Point3D[innerCount];
         System.Array.Copy(bezier, 1, trimmed, 0, innerCount);
         bezier = trimmed;
         for (int segment = 0; segment < innerCount / 4; ++segment)
         {
            if (validSegments.GetBit(segment))
            {
               // These are the power-basis coefficients of the quartic Bézier. The evaluation
               // below expands to b0 + 4t·linear + 6t²·quadratic + 4t³·cubic + t⁴·quartic.
               Point3D quartic = bezier[segment * 4 + 4] + bezier[segment * 4] + bezier[segment * 4 + 2] * 6 - (bezier[segment * 4 + 3] + bezier[segment * 4 + 1]) * 4;
               Point3D cubic = bezier[segment * 4 + 3] - bezier[segment * 4] - (bezier[segment * 4 + 2] - bezier[segment * 4 + 1]) * 3f;
               Point3D linear = bezier[segment * 4 + 1] - bezier[segment * 4];
               Point3D quadratic = bezier[segment * 4 + 2] - bezier[segment * 4 + 1] * 2f + bezier[segment * 4];
               for (int step = 0; step <= 64; ++step)
               {
                  float t = (float)step / (float) 64;
                  float tSquared = t * t;
                  Point3D point = ((quartic * tSquared + quadratic * 6) * t + (cubic * tSquared + linear) * 4) * t + bezier[segment * 4];
                  result.Add(point);
               }
            }
         }

         points = result.ToArray();
         return true;
      }
      catch (System.Exception)
      {
         return false;
      }
   }

   /// <summary>
   /// Converts an elliptical arc given by its endpoints, radii, x-axis rotation in degrees, and
   /// large-arc and sweep flags into 2D points. It finds the centre, scales the radii up if they
   /// are too small to reach both endpoints, and samples about one point per degree of sweep. It
   /// returns false for null or short arrays, NaN values, flags outside 0–1, or a failed angle
   /// computation.
   /// </summary>
   internal static bool TessellateArc(double[] radii, double rotation, double largeArcFlag, double sweepFlag, double[] start, double[] end, out Vector3D2[] points)
   {
      points = null;
      if (radii == null)
      {
         return false;
      }

      if (radii.Length < 2)
      {
         return false;
      }

      if (double.IsNaN(rotation))
      {
         return false;
      }

      if (double.IsNaN(largeArcFlag))
      {
         return false;
      }

      if (largeArcFlag < 0 || largeArcFlag > 1)
      {
         return false;
      }

      if (double.IsNaN(sweepFlag))
      {
         return false;
      }

      if (sweepFlag < 0 || sweepFlag > 1)
      {
         return false;
      }

      if (start == null)
      {
         return false;
      }

      if (start.Length < 2)
      {
         return false;
      }

      if (end == null)
      {
         return false;
      }

      if (end.Length < 2)
      {
         return false;
      }

      // A zero radius turns the arc into a straight segment, so only the two endpoints are
      // returned.
      if (System.Math.Abs(radii[0]) < System.Double.Epsilon || System.Math.Abs(radii[1]) < System.Double.Epsilon)
      {
         points = new Vector3D2[] { new Vector3D2(start[0], start[1]), new Vector3D2(end[0], end[1]) };
         return true;
      }

      double radiusX = System.Math.Abs(radii[0]);
      double radiusY = System.Math.Abs(radii[1]);
      // The midpoint and half-difference of the endpoints are used in a frame rotated by
      // -rotation, so the ellipse axes line up with x and y.
      double middleX = (start[0] + end[0]) / 2d;
      double middleY = (start[1] + end[1]) / 2d;
      double halfX = (start[0] - end[0]) / 2d;
      double halfY = (start[1] - end[1]) / 2d;
      double rotatedX = System.Math.Cos(rotation * System.Math.PI / 180.0) * halfX + System.Math.Sin(rotation * System.Math.PI / 180.0) * halfY;
      double rotatedY = System.Math.Cos(rotation * System.Math.PI / 180.0) * halfY - System.Math.Sin(rotation * System.Math.PI / 180.0) * halfX;
      // A value of scale above 1 means the radii are too small for an ellipse through both
      // endpoints.
      double scale = System.Math.Pow(rotatedX, 2) / System.Math.Pow(radiusX, 2) + System.Math.Pow(rotatedY, 2) / System.Math.Pow(radiusY, 2);
      // Multiplying both radii by sqrt(scale) brings scale to 1, so one pass normally ends the
      // loop. Rounding to 5 places stops it from repeating on float noise. Example: rotatedX = 2,
      // rotatedY = 0 and radii 1 give scale 4. Radii 2 then give scale 1.
      while (System.Math.Round(scale, 5) > 1)
      {
         radiusX *= System.Math.Sqrt(scale);
         radiusY *= System.Math.Sqrt(scale);
         scale = System.Math.Pow(rotatedX, 2) / System.Math.Pow(radiusX, 2) + System.Math.Pow(rotatedY, 2) / System.Math.Pow(radiusY, 2);
      }

      // The sign picks one of the two possible centres: +1 when the large-arc and sweep flags
      // differ, -1 when they are equal.
      double sign = -1;
      if (System.Math.Abs(largeArcFlag - sweepFlag) > System.Double.Epsilon)
      {
         sign = 1;
      }

      // This is the squared factor for the centre offset in the rotated frame. It is 0 when the
      // radii were just enlarged, which puts the centre on the chord midpoint.
      double factor = (System.Math.Pow(radiusX, 2) * System.Math.Pow(radiusY, 2) - System.Math.Pow(radiusX, 2) * System.Math.Pow(rotatedY, 2) - System.Math.Pow(radiusY, 2) * System.Math.Pow(rotatedX, 2)) / (System.Math.Pow(radiusX, 2) * System.Math.Pow(rotatedY, 2) + System.Math.Pow(radiusY, 2) * System.Math.Pow(rotatedX, 2));
      // Rounding can make the value slightly negative, so it is clamped to 0 instead of taking the
      // square root of a negative number.
      if (factor < 0)
      {
         factor = 0;
      }
      else
      {
         factor = System.Math.Sqrt(factor);
      }

      // This is the centre in the rotated frame. It is rotated back by +rotation and shifted by
      // the midpoint to give the real centre.
      double centerPrimeX = sign * factor * radiusX * rotatedY / radiusY;
      double centerPrimeY = -sign * factor * radiusY * rotatedX / radiusX;
      double centerX = centerPrimeX * System.Math.Cos(rotation * System.Math.PI / 180.0) - centerPrimeY * System.Math.Sin(rotation * System.Math.PI / 180.0) + middleX;
      double centerY = centerPrimeX * System.Math.Sin(rotation * System.Math.PI / 180.0) + centerPrimeY * System.Math.Cos(rotation * System.Math.PI / 180.0) + middleY;
      double startAngle;
      double sweepAngle;
      double[] fromVector = new double[] { 1, 0, 0 };
      double[] toVector = new double[] { (rotatedX - centerPrimeX) / radiusX, (rotatedY - centerPrimeY) / radiusY, 0 };
      // The start angle is measured from the x axis to the start point, mapped onto a unit circle
      // by dividing by the radii. AngleBetween only returns values from 0 to 180.
      if (!AngleBetween(fromVector, toVector, out startAngle))
      {
         return false;
      }

      // A negative y component means the point is below the axis, so 0–180 is mirrored to 360
      // minus the angle. That covers the full circle. The negative-angle branch does not fire,
      // because Acos never yields a negative value.
      if (toVector[1] < 0)
      {
         if (startAngle > 0)
         {
            startAngle = 360 - startAngle;
         }
         else if (startAngle < 0)
         {
            startAngle = 360 + startAngle;
         }
      }

      // The angle between the start and end vectors, again with no sign. The end point in the
      // rotated frame is the negated half-difference.
      fromVector = new double[] { (rotatedX - centerPrimeX) / radiusX, (rotatedY - centerPrimeY) / radiusY, 0 };
      toVector = new double[] { (-rotatedX - centerPrimeX) / radiusX, (-rotatedY - centerPrimeY) / radiusY, 0 };
      if (!AngleBetween(fromVector, toVector, out sweepAngle))
      {
         return false;
      }

      // Sweep flag 0 makes the angle negative. Flag 1 turns an unsigned angle a into 360 - a.
      // Example: 90 becomes -90 with flag 0 and 270 with flag 1. A flag strictly between 0 and 1
      // passes validation and leaves the angle unchanged.
      if (System.Math.Abs(sweepFlag) < System.Double.Epsilon)
      {
         if (sweepAngle < 0d)
         {
            sweepAngle = sweepAngle + 360;
         }

         sweepAngle = -System.Math.Abs(sweepAngle);
      }
      else if (System.Math.Abs(sweepFlag - 1) < System.Double.Epsilon)
      {
         if (sweepAngle > 0)
         {
            sweepAngle = sweepAngle - 360;
         }

         sweepAngle = System.Math.Abs(sweepAngle);
      }

      // Truncating |sweep| + 1 gives roughly one step per degree. Example: a sweep of -90 gives 91
      // steps of about -0.989° each, and 92 points including both ends.
      int stepCount = (int)(System.Math.Abs(sweepAngle) + 1);
      double stepAngle = sweepAngle / stepCount;
      float[] centerValues = new float[] { (float)centerX, (float)centerY, 0 };
      // The axis point lies radiusX along the rotated x axis from the centre. Dividing by
      // majorRadius below turns it back into the unit direction (cos, sin, 0).
      float[] axisValues = new float[] { (float)(centerX + System.Math.Cos(rotation * System.Math.PI / 180.0) * radiusX), (float)(centerY + System.Math.Sin(rotation * System.Math.PI / 180.0) * radiusX), 0 };
      Point3D normal = new Point3D(0, 0, 1, 1);
      Point3D center = new Point3D(centerValues[0], centerValues[1], centerValues[2], 1);
      Point3D axisPoint = new Point3D(axisValues[0], axisValues[1], axisValues[2], 1);
      float majorRadius = (float)radiusX;
      float minorRadius = (float)radiusY;
      // The normal (0,0,1) keeps the ellipse in the XY plane, and GetEllipsePoint derives the
      // minor axis from it.
      Point3D direction = new Point3D((axisPoint.X - center.X) / majorRadius, (axisPoint.Y - center.Y) / majorRadius, (axisPoint.Z - center.Z) / majorRadius, 1);
      List<Point3D> arcPoints = new List<Point3D>();
      for (int step = 0; step <= stepCount; ++step)
      {
         // A rotation of 0 is passed because the arc's rotation is already built into direction.
         Point3D arcPoint = GetEllipsePoint(majorRadius, minorRadius, center, direction, normal, (float)(startAngle + step * stepAngle), 0);
         arcPoints.Add(arcPoint);
      }

      // Only X and Y of each sampled point are kept, and Z is dropped.
      points = new Vector3D2[arcPoints.Count];

      for (int index = 0; index < arcPoints.Count; ++index)
      {
         points[index] = new Vector3D2(arcPoints[index].X, arcPoints[index].Y);
      }

      return true;
   }

   /// <summary>
   /// Returns the unsigned angle in degrees, from 0 to 180, between two 3D vectors. It returns
   /// false only for null arrays or arrays with fewer than three elements. A zero-length vector
   /// divides zero by zero and gives NaN, which passes through unclamped with a true result.
   /// </summary>
   internal static bool AngleBetween(double[] first, double[] second, out double angle)
   {
      angle = 0;
      if (first == null)
      {
         return false;
      }

      if (first.Length < 3)
      {
         return false;
      }

      if (second == null)
      {
         return false;
      }

      if (second.Length < 3)
      {
         return false;
      }

      double dot = first[0] * second[0] + first[1] * second[1] + first[2] * second[2];
      double lengths = System.Math.Sqrt(System.Math.Pow(first[0], 2) + System.Math.Pow(first[1], 2) + System.Math.Pow(first[2], 2)) * System.Math.Sqrt(System.Math.Pow(second[0], 2) + System.Math.Pow(second[1], 2) + System.Math.Pow(second[2], 2));
      double cosine = dot / lengths;
      // Rounding can push the cosine just past ±1, and Acos would then return NaN, so the value is
      // clamped into range.
      if (cosine > 1)
      {
         cosine = 1;
      }

      if (cosine < -1)
      {
         cosine = -1;
      }

      // Example: vectors (1,0,0) and (0,1,0) give cosine 0, so the angle is 90.
      angle = System.Math.Acos(cosine) / System.Math.PI * 180.0;
      return true;
   }
}
