/*
 * Returns a new IFC4 IfcSpaceBoundarySelect4 type value per GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcSpaceBoundarySelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSpaceBoundarySelect4();
    }
}
