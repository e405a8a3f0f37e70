/*
 * Returns a new IFC4X3 line index type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class LineIndexTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() { return new IfcLineIndex4X3(); }
}
