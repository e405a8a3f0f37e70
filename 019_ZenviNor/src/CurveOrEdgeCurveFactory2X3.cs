/// <summary>
/// Creates a new IFC2X3 curve-or-edge-curve select type value on every call.
/// </summary>
internal sealed class CurveOrEdgeCurveFactory2X3 : IIfcTypeProvider
{
  public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
  {
    return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCurveOrEdgeCurve2X3();
  }
}
