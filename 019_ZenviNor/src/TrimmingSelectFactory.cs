/*
 * Creates a new IFC4 trimming select value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

sealed class TrimmingSelectFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcTrimmingSelect4();
    }
}
