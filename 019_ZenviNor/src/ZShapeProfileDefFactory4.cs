using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Leads to the creation of a IfcZShapeProfileDef.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class ZShapeProfileDefFactory4 : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on each call, so no instance is shared between callers.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcZShapeProfileDef4();
    }
}
