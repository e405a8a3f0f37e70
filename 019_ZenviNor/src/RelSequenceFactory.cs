/// <summary>
/// Creates a new IFC2X3 sequence relationship entity on every GetEntity call and returns it as
/// IIfcEntity.
/// </summary>
internal sealed class RelSequenceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity
        GetEntity()
    {
        return
            new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelSequence2X3();
    }
}
