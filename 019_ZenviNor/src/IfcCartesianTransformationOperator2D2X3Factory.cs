/*
 * Returns a new IFC2X3 IfcCartesianTransformationOperator2D2X3 entity on every GetEntity call,
 * never a shared one.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcCartesianTransformationOperator2D2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCartesianTransformationOperator2D2X3();
    }
}
