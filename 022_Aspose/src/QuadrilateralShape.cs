/// <summary>
/// Reads a shape from six numbers, keeps three points both through akwd and in cornerPoints, and
/// later draws or clips with them. LoadShape must run first, because it creates both arrays that
/// RenderShape and ApplyTransform index. RenderShape fills the fourth corner from the rounded
/// position of aeow(), and ApplyTransform fills it from the zoom values. Each then passes point 0
/// on, to SetAttribute or to SetZoomX and SetZoomY.
/// </summary>
internal sealed class QuadrilateralShape : CurveElement
{
  /// <summary>
  /// Four slots: slots 0 to 2 come from LoadShape, and slot 3 is written by RenderShape or
  /// ApplyTransform.
  /// </summary>
  private Aspose.PSD.PointF[] cornerPoints;

  public QuadrilateralShape()
  {
  }

  /// <summary>
  /// Returns the three-point array held through akwd(), not cornerPoints.
  /// </summary>
  public override Aspose.PSD.PointF[] Corners
  {
    get
    {
      return akwd();
    }
  }

  internal Aspose.PSD.PointF[] GetCorners()
  {
    return cornerPoints;
  }

  internal void SetCorners(Aspose.PSD.PointF[] value)
  {
    cornerPoints = value;
  }

  public override void LoadShape(AiDocument resourceResolver, AiDocumentContext mainPath, string pathTypeText, Aspose.PSD.FileFormats.Ai.AiFormatVersion version, ValueConverter bundle)
  {
    IRendererBinder[] binders = resourceResolver.wlr(6);
    // If any of the six values is neither Real nor Integer, the shape is left unchanged and the
    // path type is not parsed.
    if (AreAllNumeric(binders))
    {
      akwd(new Aspose.PSD.PointF[3]);
      SetCorners(new Aspose.PSD.PointF[4]);
      // Each pair lists y before x: for index 2, y comes from binders[4] and x from binders[5];
      // for index 0, y comes from binders[0] and x from binders[1].
      for (int index = 2; index >= 0; --index)
      {
        float x = ((ScalarFilterBase) binders[index * 2 + 1]).GetValue();
        float y = ((ScalarFilterBase) binders[index * 2]).GetValue();
        akwd()[index] = new Aspose.PSD.PointF(x, y);
        GetCorners()[index] = new Aspose.PSD.PointF(x, y);
      }
      // Parsed after the points are stored, so an unknown path type throws with the points already
      // set.
      ParsePathType(pathTypeText);
    }
  }

  public override void RenderShape(IAttributeSetter rectApproximationCorrecter)
  {
    AiShapeRenderer renderer = new AiShapeRenderer((Aspose.PSD.RectangleF) rectApproximationCorrecter.aeow().yqa(), rectApproximationCorrecter.aeow(), rectApproximationCorrecter.aeow(), rectApproximationCorrecter.aeow(), rectApproximationCorrecter.aeow(), rectApproximationCorrecter.aeow().nyn());
    // Coordinates are rounded half away from zero, so 2.5 becomes 3 and -2.5 becomes -3. The
    // points go to ulp in the order: aeow() position, point 2, point 1, point 0.
    renderer.ulp((int) System.Math.Round((double) rectApproximationCorrecter.aeow().X, System.MidpointRounding.AwayFromZero), (int) System.Math.Round((double) rectApproximationCorrecter.aeow().Y, System.MidpointRounding.AwayFromZero), (int) System.Math.Round((double) akwd()[2].X, System.MidpointRounding.AwayFromZero), (int) System.Math.Round((double) akwd()[2].Y, System.MidpointRounding.AwayFromZero), (int) System.Math.Round((double) akwd()[1].X, System.MidpointRounding.AwayFromZero), (int) System.Math.Round((double) akwd()[1].Y, System.MidpointRounding.AwayFromZero), (int) System.Math.Round((double) akwd()[0].X, System.MidpointRounding.AwayFromZero), (int) System.Math.Round((double) akwd()[0].Y, System.MidpointRounding.AwayFromZero));
    GetCorners()[3] = new Aspose.PSD.PointF((int) System.Math.Round((double) rectApproximationCorrecter.aeow().X, System.MidpointRounding.AwayFromZero), (int) System.Math.Round((double) rectApproximationCorrecter.aeow().Y, System.MidpointRounding.AwayFromZero));
    rectApproximationCorrecter.SetAttribute(new Aspose.PSD.PointF(akwd()[0].X, akwd()[0].Y));
  }

  private void ParsePathType(string pathTypeText)
  {
    // The comparison is ordinal, so it is case-sensitive and culture-independent. One string sets
    // akwd(true), the other sets akwd(false), and anything else, including null, throws
    // AiFormatException.
    if (string.Equals(StringTable.DecodeString(2109492864), pathTypeText, System.StringComparison.Ordinal))
      akwd(true);
    else if (string.Equals(StringTable.DecodeString(2109492872), pathTypeText, System.StringComparison.Ordinal))
      akwd(false);
    else
      throw new AiFormatException(StringTable.DecodeString(2109492912));
  }

  /// <summary>
  /// An empty array counts as all numeric.
  /// </summary>
  private bool AreAllNumeric(IRendererBinder[] binders)
  {
    for (int index = 0; index < binders.Length; ++index)
    {
      if (binders[index].hid() != AiNodeType.Real && binders[index].hid() != AiNodeType.Integer)
        return false;
    }
    return true;
  }

  public override void ApplyTransform(CanvasContext shapeApproximationCorrector, IGraphicsState valuesRecalculator)
  {
    Aspose.PSD.PointF centralPoint = shapeApproximationCorrector.GetViewOrigin();
    GetCorners()[3] = new Aspose.PSD.PointF(shapeApproximationCorrector.GetZoomX(), shapeApproximationCorrector.GetZoomY());
    // Corners are passed in the order 3, 2, 1, 0, each shifted by minus the view origin; with
    // origin (10, 5), corner (30, 20) becomes (20, 15).
    shapeApproximationCorrector.ClipToPolygon(new Aspose.PSD.PointF[4]
    {
      new Aspose.PSD.PointF(GetCorners()[3].X - centralPoint.X, GetCorners()[3].Y - centralPoint.Y),
      new Aspose.PSD.PointF(GetCorners()[2].X - centralPoint.X, GetCorners()[2].Y - centralPoint.Y),
      new Aspose.PSD.PointF(GetCorners()[1].X - centralPoint.X, GetCorners()[1].Y - centralPoint.Y),
      new Aspose.PSD.PointF(GetCorners()[0].X - centralPoint.X, GetCorners()[0].Y - centralPoint.Y)
    });
    shapeApproximationCorrector.SetZoomX(akwd()[0].X);
    shapeApproximationCorrector.SetZoomY(akwd()[0].Y);
  }
}
