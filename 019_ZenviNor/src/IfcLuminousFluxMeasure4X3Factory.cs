/*
 * Creates a new IfcLuminousFluxMeasure4X3 on every GetIfcType call, typed as IIfcType.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcLuminousFluxMeasure4X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcLuminousFluxMeasure4X3();
    }
}
