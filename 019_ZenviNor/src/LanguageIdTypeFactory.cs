/*
 * Creates a new IfcLanguageId4X3 and returns it as an IIfcType on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class LanguageIdTypeFactory : IIfcTypeProvider
{
  public IIfcType GetIfcType() => (IIfcType) new IfcLanguageId4X3();
}
