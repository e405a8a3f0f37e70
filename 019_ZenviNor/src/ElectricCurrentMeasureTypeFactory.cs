/// <summary>
/// Supplies a new IFC 4x3 electric current measure type on each call.
/// </summary>
internal sealed class ElectricCurrentMeasureTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcElectricCurrentMeasure4X3();
    }
}
