/// <summary>
/// Supplies a new IFC4X3 IfcMaterialLayerSet entity on each call.
/// </summary>
internal sealed class IfcMaterialLayerSet4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() =>
        new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialLayerSet4X3();
}
