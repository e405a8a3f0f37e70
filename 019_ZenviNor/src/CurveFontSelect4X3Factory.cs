/// <summary>
/// Creates a new IFC4X3 curve-font select type value on every call.
/// </summary>
internal sealed class CurveFontSelect4X3Factory : IIfcTypeProvider
{
  public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
  {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCurveFontOrScaledCurveFontSelect4X3();
  }
}
