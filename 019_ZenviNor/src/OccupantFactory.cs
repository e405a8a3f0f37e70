/// <summary>
/// Creates a new IFC4 occupant entity on every GetEntity call.
/// </summary>
internal sealed class OccupantFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcOccupant4();
    }
}
