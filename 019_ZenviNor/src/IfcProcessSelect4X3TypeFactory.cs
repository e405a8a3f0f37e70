/// <summary>
/// Each call returns a new IFC4X3 IfcProcessSelect4X3 type object.
/// </summary>
internal sealed class IfcProcessSelect4X3TypeFactory : IIfcTypeProvider
{
   public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProcessSelect4X3();
}
