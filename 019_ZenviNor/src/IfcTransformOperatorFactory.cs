/*
 * Provides a new IfcCartesianTransformationOperator2DnonUniform4 entity each time an entity is
 * requested from this provider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaManagement;
internal sealed class IfcTransformOperatorFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCartesianTransformationOperator2DnonUniform4();
    }
}
