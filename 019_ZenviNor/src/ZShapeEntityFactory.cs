/// <summary>
/// Creates a new, empty IFC2X3 Z-shape profile definition on every GetEntity call and returns it as
/// an IIfcEntity.
/// </summary>
internal sealed class ZShapeEntityFactory : IEntityProvider2
{
    #region Constructors and Destructor

    public ZShapeEntityFactory()
    {
    }

    #endregion
    #region Methods and Implementation

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcZShapeProfileDef2X3 ifcZShapeProfileDef2X3 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcZShapeProfileDef2X3();
        return ifcZShapeProfileDef2X3;
    }

    #endregion
}
