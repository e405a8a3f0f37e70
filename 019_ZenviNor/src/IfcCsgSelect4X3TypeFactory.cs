/// <summary>
/// Each call returns a new IFC4X3 IfcCsgSelect4X3 type object.
/// </summary>
internal sealed class IfcCsgSelect4X3TypeFactory : IIfcTypeProvider
{
   public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCsgSelect4X3();
}
