/*
 * Supplies a new IFC4X3 IfcCartesianTransformationOperator2DnonUniform4X3 entity on each GetEntity
 * call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcCartesianTransformationOperator2DnonUniformFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCartesianTransformationOperator2DnonUniform4X3();
    }
}
