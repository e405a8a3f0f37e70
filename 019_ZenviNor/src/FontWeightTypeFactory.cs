/*
 * Returns a new IFC4X3 font weight type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class FontWeightTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() { return new IfcFontWeight4X3(); }
}
