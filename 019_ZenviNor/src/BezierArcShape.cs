/// <summary>
/// Defines an arc-based curve whose radius and both knots are half of EndParameter (4 gives 2), and
/// emits one Bezier drawable per arc patch.
/// </summary>
internal sealed class BezierArcShape : ArcBasedCurveBase
{
   protected override double ComputeRadius()
   {
      return EndParameter / 2.0;
   }

   protected override double[] GetKnotValues()
   {
      double[] b = new double[2];
      b[0] = EndParameter / 2.0;
      b[1] = EndParameter / 2.0;
      return b;
   }

   protected override ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateDrawables(ZenviNor.Primitives.Point3D[] a, ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties b)
   {
      // Indexes a[1], so the point array needs at least two entries.
      var pts = CurveGeometry2.CreateArcPatches(a[1], a[0], a[0]);
      var array = new ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[pts.Length];
      for (var i = 0; i < pts.Length; i++)
      {
         array[i] = new ZenviNor.FileFormats.Iges.Drawables.BezierCurve(b, pts[i]);
      }

      return array;
   }
}
