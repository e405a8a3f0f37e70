/*
 * Returns a new IfcArcIndex4 instance on every call to GetIfcType.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcArcIndex4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcArcIndex4();
    }
}
