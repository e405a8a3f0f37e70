/// <summary>
/// Returns a new IFC4X3 electric time control type entity each call.
/// </summary>
internal sealed class IfcElectricTimeControlType2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcElectricTimeControlType4X3(); }
}
