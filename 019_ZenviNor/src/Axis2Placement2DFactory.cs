/// <summary>
/// Creates a fresh IfcAxis2Placement2D4 entity from the IFC4 entity set on every call.
/// </summary>
internal sealed class Axis2Placement2DFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAxis2Placement2D4();
    }
}
