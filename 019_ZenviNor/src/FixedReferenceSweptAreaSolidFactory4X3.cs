using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Leads to the creation of a IfcFixedReferenceSweptAreaSolid.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class FixedReferenceSweptAreaSolidFactory4X3 : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on each call, so callers never share one instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcFixedReferenceSweptAreaSolid4X3();
    }
}
