/*
 * Returns a new IFC4 footing type entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class FootingTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcFootingType4(); }
}
