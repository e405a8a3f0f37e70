/*
 * Each GetEntity call returns a new IFC2X3 construction product resource entity instance.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2x3ConstructionProductResourceFactory : IEntityProvider2
{
    ///<inheritdoc/>
    public IIfcEntity GetEntity() {
        return new IfcConstructionProductResource2X3();
    }
}
