/*
 * Returns a new IFC2X3 font weight type instance on each call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class FontWeightTypeFactory2 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() { return new IfcFontWeight2X3(); }
}
