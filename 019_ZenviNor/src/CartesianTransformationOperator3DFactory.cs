/// <summary>
/// Creates a fresh IfcCartesianTransformationOperator3D4X3 entity from the IFC4X3 entity set on
/// every call to the entity provider.
/// </summary>
internal sealed class CartesianTransformationOperator3DFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianTransformationOperator3D4X3();
    }
}
