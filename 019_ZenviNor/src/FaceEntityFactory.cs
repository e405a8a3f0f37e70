/// <summary>
/// Returns a new IFC4X3 face entity on every call.
/// </summary>
internal sealed class FaceEntityFactory:IEntityProvider2
{
public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
=>new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFace4X3();
}
