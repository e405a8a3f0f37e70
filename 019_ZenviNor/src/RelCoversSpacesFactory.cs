/*
 * Supplies a new IfcRelCoversSpaces4 on each GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class RelCoversSpacesFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelCoversSpaces4();
    }
}
