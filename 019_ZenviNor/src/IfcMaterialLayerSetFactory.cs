/// <summary>
/// Supplies a new IFC2X3 IfcMaterialLayerSet entity on each call.
/// </summary>
internal sealed class IfcMaterialLayerSetFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() =>
        new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMaterialLayerSet2X3();
}
