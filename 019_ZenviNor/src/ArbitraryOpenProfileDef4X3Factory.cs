/// <summary>
/// Creates a new IFC4X3 IfcArbitraryOpenProfileDef4X3 entity on each GetEntity call.
/// </summary>
internal sealed class ArbitraryOpenProfileDef4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcArbitraryOpenProfileDef4X3();
    }
}
