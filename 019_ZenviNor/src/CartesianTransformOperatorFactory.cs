/// <summary>
/// Returns a new IFC2X3 non-uniform 3D Cartesian transformation operator entity on each GetEntity
/// call.
/// </summary>
internal sealed class CartesianTransformOperatorFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCartesianTransformationOperator3DnonUniform2X3();
    }
}
