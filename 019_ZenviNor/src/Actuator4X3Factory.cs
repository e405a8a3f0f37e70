using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates new <see cref="IfcActuator4X3"/> entities.
/// </summary>
internal sealed class Actuator4X3Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a fresh entity on every call; nothing is cached or shared.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcActuator4X3();
    }
}
