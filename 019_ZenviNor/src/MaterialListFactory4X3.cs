using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Leads to the creation of a IfcMaterialList.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class MaterialListFactory4X3 : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on each call; no instance is shared between callers.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcMaterialList4X3();
    }
}
