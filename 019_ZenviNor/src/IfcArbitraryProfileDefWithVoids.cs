using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates <c>IfcArbitraryProfileDefWithVoids</c> entities of the IFC2X3 schema.
/// </summary>
internal sealed class IfcArbitraryProfileDefWithVoids : IEntityProvider2
{
    /// <summary>
    /// Each call returns a distinct IFC2X3 entity with no shared state.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcArbitraryProfileDefWithVoids2X3();
    }
}
