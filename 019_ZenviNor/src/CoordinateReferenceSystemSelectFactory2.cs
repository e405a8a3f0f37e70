/*
 * Provides a new IfcCoordinateReferenceSystemSelect4 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class CoordinateReferenceSystemSelectFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoordinateReferenceSystemSelect4();
    }
}
