/// <summary>The factory of the IfcStructuralPointReaction4 entity</summary>
internal sealed class StructuralPointReaction4Factory : IEntityProvider2
{
    /// <summary>Support function to create an instance of the associated entity</summary>
    /// <returns>The new instance of the IfcStructuralPointReaction4 entity</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // Each call returns a new, empty entity; nothing is shared between calls.
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralPointReaction4();
    }
}
