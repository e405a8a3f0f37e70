/*
 * Returns a new IfcTimeStamp4X3 as an IIfcType on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcTimeStamp4X3TypeFactory : IIfcTypeProvider
{
  public IIfcType GetIfcType() => (IIfcType) new IfcTimeStamp4X3();
}
