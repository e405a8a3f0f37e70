/// <summary>
/// Each call returns a new IFC4 IfcIlluminanceMeasure4 type object.
/// </summary>
internal sealed class IfcIlluminanceMeasure4TypeFactory : IIfcTypeProvider
{
   public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIlluminanceMeasure4();
}
