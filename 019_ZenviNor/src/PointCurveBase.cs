/// <summary>
/// Base for path entities built either from a point list or from a GraphicGroup. Point lists of
/// PointF or Point must be non-null with at least two entries and are copied into a private PointF
/// array whose centroid becomes the initial center; the WrapMode overloads then pass the mode to
/// SetBrush. The GraphicGroup constructor keeps only the group.
/// </summary>
[System.Serializable]
internal abstract class PointCurveBase : PathEntity
{
   private readonly ZenviNor.PointF[] points;
   private ZenviNor.PointF center;
   private ZenviNor.PointF offset;
   private GraphicGroup shape;

   protected PointCurveBase(ZenviNor.PointF[] a)
   {
      ValidatePoints(a);
      // Copying keeps later edits to the caller's array out of this curve, though GetPoints hands
      // back the internal array itself.
      points = CopyPoints(a);
      // Center is computed once here; SetCenter can overwrite it and nothing recomputes it.
      center = ComputeCentroid(points);
   }

   protected PointCurveBase(ZenviNor.PointF[] a, WrapMode b)
   {
      ValidatePoints(a);
      points = CopyPoints(a);
      center = ComputeCentroid(points);
      SetBrush(b);
   }

   protected PointCurveBase(ZenviNor.Point[] a)
   {
      ValidatePoints(a);
      points = ToPointF(a);
      center = ComputeCentroid(points);
   }

   protected PointCurveBase(ZenviNor.Point[] a, WrapMode b)
   {
      ValidatePoints(a);
      points = ToPointF(a);
      center = ComputeCentroid(points);
      SetBrush(b);
   }

   protected PointCurveBase(GraphicGroup a)
   {
      if (a==null)
         throw new System.ArgumentNullException(ResourceStrings2.GetString(-923698317));
      // Points stays null on this path, so GetPoints returns null and center keeps its default for
      // group-based curves.
      shape = a;
   }

   public ZenviNor.PointF[] GetPoints() => points;

   public GraphicGroup GetShape() => shape;

   public ZenviNor.PointF GetCenter() => center;

   public void SetCenter(ZenviNor.PointF a) => center = a;

   public ZenviNor.PointF GetOffset() => offset;

   public void SetOffset(ZenviNor.PointF a) => offset = a;

   private static ZenviNor.PointF[] CopyPoints(ZenviNor.PointF[] a)
   {
      var b = new ZenviNor.PointF[a.Length];
      a.CopyTo(b, 0);
      return b;
   }

   private static ZenviNor.PointF[] ToPointF(ZenviNor.Point[] a)
   {
      var b = new ZenviNor.PointF[a.Length];
      long i = 0L;
      while (true)
      {
         if (i >= a.Length)
            return b;
         b[i] = (ZenviNor.PointF)a[i];
         i++;
      }
   }

   private static void ValidatePoints(ZenviNor.PointF[] a)
   {
      if (a==null)
         throw new System.ArgumentNullException(ResourceStrings2.GetString(-923698337));
      if (a.Length < 2)
         throw new System.ArgumentException(ResourceStrings2.GetString(-923698396));
   }

   private static void ValidatePoints(ZenviNor.Point[] a)
   {
      if (a==null)
         throw new System.ArgumentNullException(ResourceStrings2.GetString(-923698405));
      if (a.Length < 2)
         throw new System.ArgumentException(ResourceStrings2.GetString(-923698396));
   }

   private static ZenviNor.PointF ComputeCentroid(ZenviNor.PointF[] a)
   {
      double a2 = 0.0;
      double b = 0.0;
      // Validation guarantees at least two points, so the length is never zero here. Points (0,0)
      // and (2,4) give a weight of 0.5 and a centroid of (1,2).
      var c = 1.0 / a.Length;
      for (var i = 0; i < a.Length; i++)
      {
         a2 += c * a[i].X;
         b += c * a[i].Y;
      }

      return new ZenviNor.PointF((float)a2, (float)b);
   }
}
