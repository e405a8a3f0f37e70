/*
 * Provides a newly created IFC4 grid entity each time one is requested.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class GridFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcGrid4();
}
