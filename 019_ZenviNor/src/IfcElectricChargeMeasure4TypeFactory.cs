/// <summary>
/// Each call returns a new IFC4 IfcElectricChargeMeasure4 type object.
/// </summary>
internal sealed class IfcElectricChargeMeasure4TypeFactory : IIfcTypeProvider
{
   public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcElectricChargeMeasure4();
}
