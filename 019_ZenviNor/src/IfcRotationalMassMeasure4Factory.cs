/*
 * Each GetIfcType call returns a new IfcRotationalMassMeasure4 type value.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcRotationalMassMeasure4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcRotationalMassMeasure4();
    }
}
