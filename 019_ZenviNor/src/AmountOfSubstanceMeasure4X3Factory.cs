/*
 * GetIfcType returns a new IfcAmountOfSubstanceMeasure4X3 instance each time it is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class AmountOfSubstanceMeasure4X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcAmountOfSubstanceMeasure4X3();
    }
}
