/*
 * Supplies a fresh IFC4 IfcCartesianTransformationOperator3DnonUniform4 entity on each GetEntity
 * call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcCartesianTransformationOperator3DNonUniform : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCartesianTransformationOperator3DnonUniform4();
    }
}
