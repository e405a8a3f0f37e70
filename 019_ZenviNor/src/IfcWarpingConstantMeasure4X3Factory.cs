/*
 * Returns a new IFC4X3 IfcWarpingConstantMeasure4X3 type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcWarpingConstantMeasure4X3Factory : IIfcTypeProvider
{
  public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWarpingConstantMeasure4X3();
  }
}
