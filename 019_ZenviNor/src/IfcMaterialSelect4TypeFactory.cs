/// <summary>
/// Each call returns a new IFC4 IfcMaterialSelect4 type object.
/// </summary>
internal sealed class IfcMaterialSelect4TypeFactory : IIfcTypeProvider
{
   public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMaterialSelect4();
}
