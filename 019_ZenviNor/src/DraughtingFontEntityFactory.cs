using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Factory of IEntity interface.
/// </summary>
internal sealed class DraughtingFontEntityFactory : IEntityProvider2
{
    /// <summary>
    /// Each call returns a new IfcDraughtingPreDefinedCurveFont4X3; nothing is cached.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcDraughtingPreDefinedCurveFont4X3();
    }
}
