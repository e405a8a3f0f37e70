using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Leads to the creation of a IfcCableCarrierFittingType.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class CableCarrierFittingTypeFactory2X3 : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on each call, so callers never share one instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcCableCarrierFittingType2X3();
    }
}
