using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>The factory of the IfcGroup4X3 entity</summary>
internal sealed class Group4X3Factory : IEntityProvider2
{
    /// <summary>Support function to create an instance of the associated entity</summary>
    /// <returns>The new instance of the IfcGroup4X3 entity</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // Returns a new, empty entity each time; nothing is shared or cached between calls.
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcGroup4X3();
    }
}
