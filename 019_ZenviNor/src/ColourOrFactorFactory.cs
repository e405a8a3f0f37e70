/*
 * Supplies a new IfcColourOrFactor2X3 instance each time an IFC type is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

#pragma warning disable CS1591
internal sealed class ColourOrFactorFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcColourOrFactor2X3();
    }
}
#pragma warning restore CS1591
