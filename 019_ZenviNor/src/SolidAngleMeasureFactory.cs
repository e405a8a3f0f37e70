/*
 * Returns a new IfcSolidAngleMeasure4X3 type value on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

#nullable disable

internal sealed class SolidAngleMeasureFactory : IIfcTypeProvider
{
  public IIfcType GetIfcType() => new IfcSolidAngleMeasure4X3();
}
