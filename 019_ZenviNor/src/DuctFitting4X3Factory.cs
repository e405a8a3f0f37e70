/// <summary>
/// Supplies a newly constructed IFC4X3 IfcDuctFitting4X3 entity each time GetEntity is called.
/// </summary>
internal sealed class DuctFitting4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDuctFitting4X3();
    }
}
