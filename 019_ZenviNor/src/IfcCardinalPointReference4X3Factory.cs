/*
 * Type provider returning a new IfcCardinalPointReference4X3 instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcCardinalPointReference4X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcCardinalPointReference4X3();
    }
}
