/*
 * Creates a new IFC4 space heater type entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class SpaceHeaterTypeEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSpaceHeaterType4();
    }
}
