/*
 * Hands out a new IfcDefinedSymbol2X3 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

#nullable enable
internal sealed class DefinedSymbolEntityFactory : IEntityProvider2
{
  public IIfcEntity GetEntity()
  {
    return new IfcDefinedSymbol2X3();
  }
}
