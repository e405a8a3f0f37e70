/*
 * Produces a new IfcTextFontSelect4X3 type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class TextFontSelectFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTextFontSelect4X3();
    }
}
