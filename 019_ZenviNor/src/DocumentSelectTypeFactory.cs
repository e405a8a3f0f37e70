/*
 * Returns a new IfcDocumentSelect4 value each time it is asked.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#nullable enable
internal sealed class DocumentSelectTypeFactory : IIfcTypeProvider
{
  public IIfcType GetIfcType() => new IfcDocumentSelect4();
}
