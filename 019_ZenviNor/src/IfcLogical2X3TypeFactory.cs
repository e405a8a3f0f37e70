/*
 * Returns a new IfcLogical2X3 as an IIfcType on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IfcLogical2X3TypeFactory : IIfcTypeProvider
{
  public IIfcType GetIfcType() => (IIfcType) new IfcLogical2X3();
}
