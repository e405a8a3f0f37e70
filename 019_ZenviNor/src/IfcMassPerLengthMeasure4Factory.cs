/*
 * Returns a new IFC4 IfcMassPerLengthMeasure4 type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcMassPerLengthMeasure4Factory : IIfcTypeProvider
{
  public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
    return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMassPerLengthMeasure4();
  }
}
