using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Leads to the creation of a IfcFireSuppressionTerminalType.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class FireSuppressionTerminalTypeFactory4X3 : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on each call, so callers never share one instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcFireSuppressionTerminalType4X3();
    }
}
