/*
 * Hands out a brand-new IFC2X3 trimmed curve entity on each GetEntity call, never reusing one.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// The <see cref="T:ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTrimmedCurve2X3" /> factory.
/// </summary>
internal sealed class TrimmedCurveFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTrimmedCurve2X3();
    }
}
