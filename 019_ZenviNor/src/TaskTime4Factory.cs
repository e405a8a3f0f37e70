/// <summary>The factory of the IfcTaskTime4 entity</summary>
internal sealed class TaskTime4Factory : IEntityProvider2
{
    /// <summary>Support function to create an instance of the associated entity</summary>
    /// <returns>The new instance of the IfcTaskTime4 entity</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // Each call makes a new, empty entity; nothing is cached.
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTaskTime4();
    }
}
