/*
 * Provider that returns a new IFC4X3 IfcSpaceBoundarySelect type on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class SpaceBoundarySelectTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSpaceBoundarySelect4X3();
    }
}
