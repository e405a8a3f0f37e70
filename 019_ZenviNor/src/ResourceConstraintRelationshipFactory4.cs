using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Leads to the creation of a IfcResourceConstraintRelationship.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class ResourceConstraintRelationshipFactory4 : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on each call, so callers never share one instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcResourceConstraintRelationship4();
    }
}
