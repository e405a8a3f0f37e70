/*
 * Creates a new IFC4 property enumeration entity on each GetEntity call, typed as IIfcEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PropertyEnumerationEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return (IIfcEntity)new IfcPropertyEnumeration4();
    }
}
