/*
 * Supplies a new IFC2X3 curve style font pattern entity per call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class CurveStyleFontPatternFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCurveStyleFontPattern2X3();
    }
}
