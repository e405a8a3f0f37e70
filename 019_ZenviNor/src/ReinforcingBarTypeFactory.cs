/// <summary>
/// Creates a new IFC4X3 reinforcing bar type entity on every GetEntity call.
/// </summary>
internal sealed class ReinforcingBarTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcReinforcingBarType4X3();
    }
}
