using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Leads to the creation of a IfcWall.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class WallFactory2X3 : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on each call; no instance is shared between callers.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcWall2X3();
    }
}
