/// <summary>
/// Returns a new IFC2X3 distribution chamber element type entity on every call.
/// </summary>
internal sealed class DistributionChamberElementTypeFactory:IEntityProvider2
{
public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
=>new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDistributionChamberElementType2X3();
}
