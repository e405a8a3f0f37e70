using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Factory of IEntity interface.
/// </summary>
internal sealed class CurveStyleFontPatternFactory2 : IEntityProvider2
{
    /// <summary>
    /// Each call returns a new IfcCurveStyleFontPattern4 instance; nothing is cached.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcCurveStyleFontPattern4();
    }
}
