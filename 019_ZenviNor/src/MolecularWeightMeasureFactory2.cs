/*
 * Returns a new IFC4X3 molecular weight measure type on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class MolecularWeightMeasureFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMolecularWeightMeasure4X3();
    }
}
