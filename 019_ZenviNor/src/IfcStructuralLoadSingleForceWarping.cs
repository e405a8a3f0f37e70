using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates <c>IfcStructuralLoadSingleForceWarping</c> entities of the IFC2X3 schema.
/// </summary>
internal sealed class IfcStructuralLoadSingleForceWarping : IEntityProvider2
{
    /// <summary>
    /// A new IFC2X3 entity is created on every call, so callers never share state.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralLoadSingleForceWarping2X3();
    }
}
