using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Leads to the creation of a IfcPostalAddress.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class PostalAddressFactory2X3 : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on each call; no instance is shared between callers.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcPostalAddress2X3();
    }
}
