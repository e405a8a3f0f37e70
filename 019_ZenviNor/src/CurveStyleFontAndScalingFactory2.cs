/*
 * Supplies a new IFC2X3 curve style font and scaling entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class CurveStyleFontAndScalingFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcCurveStyleFontAndScaling2X3(); }
}
