/// <summary>
/// Gives the IFC 2x3 amount of substance measure value.
/// </summary>
internal sealed class AmountOfSubstanceTypeFactory : IIfcTypeProvider
{
    // Creating a new ifc 2x3 implementation

    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAmountOfSubstanceMeasure2X3();
    }
}
