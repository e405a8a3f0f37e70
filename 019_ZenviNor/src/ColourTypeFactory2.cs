/*
 * Returns a new IFC4 IfcColour4 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class ColourTypeFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcColour4();
    }
}
