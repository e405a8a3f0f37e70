/*
 * Supplies a new IFC4 font variant type on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class Ifc4FontVariantFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcFontVariant4();
    }
}
