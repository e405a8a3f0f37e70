/*
 * Returns a new IfcSpecularExponent4 value each time it is asked.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#nullable enable
internal sealed class SpecularExponentTypeFactory : IIfcTypeProvider
{
  public IIfcType GetIfcType() => new IfcSpecularExponent4();
}
