/*
 * Builds the outline of a full circle from the container's sample set and turns it into a strip of
 * quads. GetPoints reads a center and a second point from the sample set and samples the circle at
 * steps just under one degree. It then pairs each sampled edge with a copy shifted by the vector
 * between those two points. CloneDrawable passes the same container to the new instance and lets
 * FillClone copy the rest.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.Primitives;
using System.Collections.Generic;

internal sealed partial class ArcDrawable : BoundedDrawable2
{
  protected override DrawableKind GetFlags()
  {
    return DrawableKind.Ray;
  }

  public override List<Point3D> GetPoints()
  {
    // The cast is checked at run time, so a container that is not a SampleSet throws
    // InvalidCastException here.
    SampleSet sampleSet = (SampleSet) (object) this.GetContainer();
    float[] values = sampleSet.GetValues();
    float[] weights = sampleSet.GetWeights();
    float[] plane = CurveGeometry.ComputePlane(values, weights, values);
    Point3D pt1 = new Point3D((double) plane[0], (double) plane[1], (double) plane[2], 1.0);
    Point3D center = new Point3D((double) values[0], (double) values[1], (double) values[2], 1.0);
    float radius1 = sampleSet.GetScale();
    float radius2 = sampleSet.GetScale();
    float planeX = 0.0f;
    float planeY = 0.0f;
    float planeZ = 0.0f;
    // Finds a point on the plane by solving for the first axis whose coefficient is not near zero,
    // with the other two coordinates left at zero; e.g. plane 2x+0y+0z-6 gives (3,0,0).
    if ((double) System.Math.Abs(plane[0]) > (double) float.Epsilon)
      planeX = -plane[3] / plane[0];
    else if ((double) System.Math.Abs(plane[1]) > (double) float.Epsilon)
      planeY = -plane[3] / plane[1];
    else if ((double) System.Math.Abs(plane[2]) > (double) float.Epsilon)
      planeZ = -plane[3] / plane[2];
    float length = (float) System.Math.Sqrt(System.Math.Pow((double) planeX - center.X, 2.0) + System.Math.Pow((double) planeY - center.Y, 2.0) + System.Math.Pow((double) planeZ - center.Z, 2.0));
    // Unit vector from the center toward that plane point, handed to GetCirclePoint as the
    // in-plane direction.
    Point3D pdir = new Point3D(((double) planeX - center.X) / (double) length, ((double) planeY - center.Y) / (double) length, ((double) planeZ - center.Z) / (double) length, 1.0);
    List<Point3D> pointList1 = new List<Point3D>();
    float startAngle = 0.0f;
    float endAngle = 360f;
    if ((double) endAngle > (double) startAngle)
    {
      // The step is 360 divided by 361, about 0.997, so the loop takes about 361 samples from 0 up
      // to 360.
      float step = (endAngle - startAngle) / (float) (System.Math.Round((double) (endAngle - startAngle)) + 1.0);
      for (float angle = startAngle; (double) angle <= (double) endAngle; angle += step)
      {
        Point3D point3D = CurveGeometry.GetCirclePoint(radius1, radius2, center, pdir, pt1, angle, 0.0f);
        pointList1.Add(point3D);
      }
    }
    // The offset from the first sample value to the first weight is used to extrude every edge of
    // the circle.
    float offsetX = weights[0] - values[0];
    float offsetY = weights[1] - values[1];
    float offsetZ = weights[2] - values[2];
    List<Point3D> point3DList = new List<Point3D>();
    // Each neighbouring pair becomes four points: the two samples, then the shifted second and the
    // shifted first, so each quad winds around its edge; fewer than two samples yields an empty
    // list.
    for (int index = 0; index < pointList1.Count - 1; ++index)
    {
      point3DList.Add(pointList1[index]);
      point3DList.Add(pointList1[index + 1]);
      Point3D shifted1 = new Point3D(pointList1[index].X + (double) offsetX, pointList1[index].Y + (double) offsetY, pointList1[index].Z + (double) offsetZ, 1.0);
      Point3D shifted2 = new Point3D(pointList1[index + 1].X + (double) offsetX, pointList1[index + 1].Y + (double) offsetY, pointList1[index + 1].Z + (double) offsetZ, 1.0);
      point3DList.Add(shifted2);
      point3DList.Add(shifted1);
    }
    return point3DList;
  }

  internal override DwfWhipDrawable CloneDrawable()
  {
    ArcDrawable clone = new ArcDrawable((object) this.GetContainer() as SampleSet);
    this.FillClone(clone);
    return clone;
  }
}
