/*
 * GetIfcType returns a new IfcAmountOfSubstanceMeasure4 instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class AmountOfSubstanceMeasure4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcAmountOfSubstanceMeasure4();
    }
}
