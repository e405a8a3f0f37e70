using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates <c>IfcBeamType</c> entities of the IFC4X3 schema.
/// </summary>
internal sealed class IfcBeamType : IEntityProvider2
{
    /// <summary>
    /// Each call builds a fresh IFC4X3 entity, never a cached one.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcBeamType4X3();
    }
}
