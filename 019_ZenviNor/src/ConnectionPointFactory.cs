/*
 * Creates a new IfcConnectionPointGeometry4X3 entity each time it is asked.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable disable

internal sealed class ConnectionPointFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcConnectionPointGeometry4X3();
}
